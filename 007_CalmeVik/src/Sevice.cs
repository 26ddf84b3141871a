/*
 * Runs as a hidden tray form that prepares the program folder and its settings before the rest of
 * the application is used. On load it tries to start the default SQL Server service, stops a
 * second copy running from the same folder, and creates the working folders. It then unpacks
 * Bangwoba and any update archives found in UpDateFile with 7z.exe, and seeds DataCfgXml.DB and
 * Web.config from their _Space templates. FrmLoad reads the SqlSource settings, builds the SQL
 * Server and SQLite connection strings and writes them into Web.config through SetWebConfig. It
 * then either opens the database setup form after a failed connection test or starts normally and
 * shows it. State is shared with the rest of the program through static fields of
 * PubClass.PubClass, above all the exit flag, which must be set before closing because the closing
 * handler otherwise only hides the window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using CalmeVik.PubClass;
using System.Xml;
using Maticsoft.DBUtility;
using System.Security.Cryptography;
using System.ServiceProcess;
namespace CalmeVik
{
    /// <summary>
    /// Tray-resident form whose Load handler does all of the startup work. The window stays hidden,
    /// and the tray icon's context menu is the way into the program. Closing it only hides it
    /// unless PubClass.PubClass.exit is true.
    /// </summary>
    public class Sevice : Form
    {
        /// <summary>
        /// Nothing in this class assigns this field, so FrmLoad copies 0 into
        /// PubClass.PubClass.port.
        /// </summary>
        private int port = 0;
        /// <summary>
        /// These fields are filled by FrmLoad from the SqlSource section and used to build the
        /// connection strings. They fill the matching PubClass fields only where those are still
        /// empty.
        /// </summary>
        private string SqlServer = "";
        private string SqlUser = "";
        private string SqlPwd = "";
        private string EditionName = "";
        private string SqlDbs = "";
        private string ifopt = "";
        public Sevice()
        {
            InitializeComponent();
        }
        

        #region 程序执行的函数
        private void Sevice_Load(object sender, EventArgs e)
        {
            // Set first so that any relative path used later resolves against the program folder
            // rather than the folder the program was launched from.
            Environment.CurrentDirectory = System.Windows.Forms.Application.StartupPath;//强制设置当前的路径为系统的路径
            // MSSQLSERVER is the service name of the default SQL Server instance. The controller
            // is used only when the service exists.
            System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController("MSSQLSERVER");
            if (InstallData.ExistSqlServerService()) {
                // The start attempt is made only when IsServiceControllerStart reports false. A
                // running service goes straight on to the rest of startup.
                if (!InstallData.IsServiceControllerStart(sc))
                {
                    try
                    {
                        // Start asks the service to start, then the program waits up to two
                        // minutes for it to be running. If Start throws, the program waits instead.
                        sc.Start();
                        // WaitForStatus throws a TimeoutException when the two minutes pass first.
                        // That is swallowed, so startup continues whether or not the service came
                        // up. The IsOpen check in FrmLoad then catches a database that is still
                        // down.
                        try { sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(120000)); }
                        catch { }
                    }
                    catch
                    {
                        // The balloon is shown before the sleep. The sleep runs on the UI thread
                        // inside Load, so the form and the tray icon handle no messages for those
                        // two minutes.
                        notifyIcon1.ShowBalloonTip(120, PubClass.PubClass.SystemName + "温馨提示您", "系统正在检测SqlServer是否开启.请稍等...", ToolTipIcon.Info);
                        Thread.Sleep(120000);
                    }
                }
            }
            // RunAddress must be set before the process check below, which compares each process
            // path against it. The help file and the SQLite paths in FrmLoad are also built on it.
            PubClass.PubClass.RunAddress = Application.StartupPath;//获取系统当前的路径。
            notifyIcon1.Text = PubClass.PubClass.SystemName + "服务器";
            notifyIcon1.Visible = true;
            // Hiding in Load keeps the window out of sight, so only the tray icon remains.
            this.Hide();//窗体默认为隐藏程序
            //获取系统中的进程，看本程序是否已打开.
            Process temp = null;
            // Counts processes named CalmeVik whose executable is this folder's CalmeVik.exe. The
            // current process is one of them, so a count of 2 means one other copy runs from this
            // folder. A copy installed in another folder has a different path and is not counted,
            // so two installs in folders A and B each count 1 and both keep running.
            Process[] myprocesses = Process.GetProcesses();
            short countProcessNumber = 0;
            foreach (Process tempProcess in myprocesses)
            {
                temp = tempProcess;
                if (temp.ProcessName == "CalmeVik" && temp.MainModule.FileName == PubClass.PubClass.RunAddress + "\\CalmeVik.exe")
                    countProcessNumber++;
            }
            if (countProcessNumber == 2)
            {
                MessageBox.Show("同一目录下不支持多开，如需开启多个服务器，请分开安装！", "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
                PubClass.PubClass.exit = true;
                Environment.Exit(0);
            }
            #region 判断软件的目录是否存在，不存在则创建
            // Each of the three working folders is created only when missing. CreateDirectory does
            // nothing for a folder that already exists, so these checks only skip a call that
            // would have no effect.
            if (!InstallData.Boo_DirExist(System.Windows.Forms.Application.StartupPath + "\\SystemConfig"))
            {
                System.IO.Directory.CreateDirectory(Application.StartupPath + "\\SystemConfig");
            }//用于生成从外部设备的安装组件
            if (!InstallData.Boo_DirExist(System.Windows.Forms.Application.StartupPath + "\\UserData"))
            {
                System.IO.Directory.CreateDirectory(Application.StartupPath + "\\UserData");
            }//将生成的从外部设备安装软件的安装程序保存在这个文件夹中
            if (!InstallData.Boo_DirExist(System.Windows.Forms.Application.StartupPath + "\\UserConfig"))
            {
                System.IO.Directory.CreateDirectory(Application.StartupPath + "\\UserConfig");
            }//安装包就安装在此文件夹中
            #endregion

            #region 解压帮我吧程序,用于执行SQL语句

            // Bangwoba is unpacked only while its folder is missing, which is normally the first
            // run. Afterwards the whole block is skipped, so a changed bangwoba.zip is not applied
            // again while the folder exists.
            if (!InstallData.Boo_DirExist(Application.StartupPath + "\\Bangwoba"))
            {
                try
                {
                    Process MyFile = new Process();
                    MyFile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    MyFile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                    // 7z switches: x extracts with full paths, -y answers every prompt with yes,
                    // -aos skips files that already exist, and -o names the output folder with no
                    // space after the switch.
                    MyFile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\bangwoba.zip\"  -y  -aos -o\"" + Application.StartupPath + "\\Bangwoba\"";
                    // Start does not wait for 7z to finish, so the shortcut below is written while
                    // extraction may still be running. Any failure here, including a missing
                    // 7z.exe or bangwoba.zip, is swallowed and startup goes on.
                    MyFile.Start();
                    //创建桌面快捷方式
                    String filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    // Uses the Windows Script Host shell object to write 帮我吧.lnk on the current
                    // user's desktop. The shortcut points at Bangwoba\UserClient.exe and uses the
                    // Bangwoba folder as its working folder.
                    IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                    IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(filePath + "\\帮我吧.lnk");
                    shortcut.TargetPath = Application.StartupPath + @"\Bangwoba\UserClient.exe";
                    shortcut.WorkingDirectory = Application.StartupPath + @"\Bangwoba\";
                    // In Windows Script Host, 1 is the normal window style; 3 would maximize and 7
                    // would minimize.
                    shortcut.WindowStyle = 1;//指定打开窗口的大小
                    shortcut.Description = "帮我吧";
                    shortcut.Save();
                    
                }
                catch { }
            }
            #endregion

            // One try covers the update pass, the DataCfgXml.DB seeding and the Web.config
            // seeding. Each update has its own inner catch, so only the template copies and the
            // Web.config check reach the outer handler. DataCfgXml.DB is copied from
            // DataCfgXml_Space.DB without overwrite, and only when it is missing.
            try
            {
                #region 加密文件处理
                //先找有没有更新  UpDateFile 更新文件夹
                //BootStrap.zip UpDateFile/BootStrap.zip
                //  Content.zip UpDateFile/Content.zip
                //  icon.zip UpDateFile/icon.zip
                //SqlProcedure.zip UpDateFile/SqlProcedure.zip
                //Scripts.zip  UpDateFile/Scripts.zip
                //Views.zip UpDateFile/Views.zip

                //只找更新文件在，就解压，删除
                //AndroidWebSevice.asmx UpDateFile/.zip
                //Global.asax UpDateFile/.zip
                //Handler1.ashx  UpDateFile/.zip
                //packages.config UpDateFile/.zip
                //ReadImages.ashx UpDateFile/.zip
                //TableCSVS_API.asmx  UpDateFile/.zip
                //Web.config  UpDateFile/.zip


                //先删除AspX文件
                try
                {
                    string MyFilePath = PubClass.PubClass.RunAddress;
                    // The aspx deletion pass below runs only when this lookup returns an empty
                    // array.
                    if (System.IO.Directory.GetFiles(MyFilePath, ".aspx").Length == 0)
                    {
                        DirectoryInfo Folder = new DirectoryInfo(MyFilePath);
                        foreach (FileInfo file in Folder.GetFiles())
                        {
                            // Takes the text after the last dot. For example, "Default.aspx" has
                            // LastIndexOf 7 and length 12, so Substring(8, 4) gives "aspx" and the
                            // file is deleted. A name without a dot gives LastIndexOf -1 and
                            // compares the whole name.
                            if ("aspx" == (file.Name.Substring(file.Name.LastIndexOf(".") + 1, file.Name.Length - file.Name.LastIndexOf(".") - 1)))
                            {
                                file.Delete();
                            }
                        }
                    }
                }
                catch { }
                //BootStrap
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\BootStrap.zip"))
                {
                    //  UpDateFile/BootStrap.zip
                    try
                    {
                        //解压
                        String temps = Application.StartupPath + "\\BootStrap";
                        #region 先清空
                        // Every folder update follows the same order: empty the target folder (or
                        // create it), extract the archive into it, wait for 7z, then delete the
                        // archive. Emptying comes first because -aos would otherwise keep the old
                        // files in place. A block that throws before the final delete leaves the
                        // zip in UpDateFile, so the update is tried again on the next start.
                        if (Directory.Exists(temps.Trim()))
                        {
                            // Subfolders are listed before any file is deleted. Files are removed
                            // one at a time and subfolders recursively, and the target folder
                            // itself stays. A locked file throws and abandons this update with the
                            // folder partly emptied.
                            string[] dirs = Directory.GetDirectories(temps.Trim());
                            //删除文件
                            foreach (string f in Directory.GetFiles(temps.Trim()))
                            {
                                File.Delete(f);
                            }
                            //删除文件夹
                            foreach (string d in dirs)
                            {
                                Directory.Delete(d, true);
                            }
                        }
                        else
                            Directory.CreateDirectory(temps);
                        #endregion
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\BootStrap.zip\"  -y  -aos -o\"" + temps + "\"";
                        Myfile.Start();
                        // Waiting here keeps the archive from being deleted while 7z is still
                        // reading it.
                        Myfile.WaitForExit();
                        // Removing the archive marks the update as applied. A later start finds no
                        // zip and leaves the folder unchanged.
                        File.Delete(Application.StartupPath + "\\UpDateFile\\BootStrap.zip");
                    }
                    catch { }
                }

                //Content
                //先找有没有更新
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\Content.zip"))
                {
                    //先清空
                    //再解压
                    try {
                        //解压
                        String temps = Application.StartupPath + "\\Content";
                        #region 先清空
                        // Content.zip goes through the same steps as BootStrap, with the Content
                        // folder as the target.
                        if (Directory.Exists(temps.Trim()))
                        {
                            string[] dirs = Directory.GetDirectories(temps.Trim());
                            //删除文件
                            foreach (string f in Directory.GetFiles(temps.Trim()))
                            {
                                File.Delete(f);
                            }
                            //删除文件夹
                            foreach (string d in dirs)
                            {
                                Directory.Delete(d, true);
                            }
                        }
                        else
                            Directory.CreateDirectory(temps);
                        #endregion
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\Content.zip\"  -y  -aos -o\"" + temps + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\Content.zip");
                    }
                    catch { }
                     
                }
                //icon
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\icon.zip"))
                {
                    // The icon, SqlProcedure, Scripts and Views archives below repeat the same
                    // sequence for folders with the same names. Each sits in its own try, so a
                    // failure in one does not stop the others.
                    try {
                        String temps = Application.StartupPath + "\\icon";
                        #region 先清空
                        if (Directory.Exists(temps.Trim()))
                        {
                            string[] dirs = Directory.GetDirectories(temps.Trim());
                            //删除文件
                            foreach (string f in Directory.GetFiles(temps.Trim()))
                            {
                                File.Delete(f);
                            }
                            //删除文件夹
                            foreach (string d in dirs)
                            {
                                Directory.Delete(d, true);
                            }
                        }
                        else
                            Directory.CreateDirectory(temps);
                        #endregion
                        //解压
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\icon.zip\"  -y  -aos -o\"" + temps + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\icon.zip");
                    }
                    catch { }

                }
                //SqlProcedure
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\SqlProcedure.zip"))
                {
                    // SqlProcedure.zip replaces the entire contents of the SqlProcedure folder.
                    try
                    {
                        String temps = Application.StartupPath + "\\SqlProcedure";
                        #region 先清空
                        if (Directory.Exists(temps.Trim()))
                        {
                            string[] dirs = Directory.GetDirectories(temps.Trim());
                            //删除文件
                            foreach (string f in Directory.GetFiles(temps.Trim()))
                            {
                                File.Delete(f);
                            }
                            //删除文件夹
                            foreach (string d in dirs)
                            {
                                Directory.Delete(d, true);
                            }
                        }
                        else
                            Directory.CreateDirectory(temps);
                        #endregion
                        //解压
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\SqlProcedure.zip\"  -y  -aos -o\"" + temps + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\SqlProcedure.zip");
                    }
                    catch { }
                }
                //Scripts
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\Scripts.zip"))
                {
                    // Scripts.zip replaces the entire contents of the Scripts folder.
                    try
                    {
                        String temps = Application.StartupPath + "\\Scripts";
                        #region 先清空
                        if (Directory.Exists(temps.Trim()))
                        {
                            string[] dirs = Directory.GetDirectories(temps.Trim());
                            //删除文件
                            foreach (string f in Directory.GetFiles(temps.Trim()))
                            {
                                File.Delete(f);
                            }
                            //删除文件夹
                            foreach (string d in dirs)
                            {
                                Directory.Delete(d, true);
                            }
                        }
                        else
                            Directory.CreateDirectory(temps);
                        #endregion
                        //解压
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\Scripts.zip\"  -y  -aos -o\"" + temps + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\Scripts.zip");
                    }
                    catch { }
                }
                //Views
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\Views.zip"))
                {
                    // Views.zip replaces the entire contents of the Views folder, and is the last
                    // of the folder updates.
                    try
                    {
                        String temps = Application.StartupPath + "\\Views";
                        #region 先清空
                        if (Directory.Exists(temps.Trim()))
                        {
                            string[] dirs = Directory.GetDirectories(temps.Trim());
                            //删除文件
                            foreach (string f in Directory.GetFiles(temps.Trim()))
                            {
                                File.Delete(f);
                            }
                            //删除文件夹
                            foreach (string d in dirs)
                            {
                                Directory.Delete(d, true);
                            }
                        }
                        else
                            Directory.CreateDirectory(temps);
                        #endregion
                        //解压
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\Views.zip\"  -y  -aos -o\"" + temps + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\Views.zip");
                    }
                    catch { }
                }
                 

                #region 更新相关文件 AndroidWebSevice.asmx

                //AndroidWebSevice
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\AndroidWebSevice.zip"))
                {
                    // The single-file updates extract into the program folder itself, so that
                    // folder is never emptied. Only the one target file is deleted first, because
                    // -aos would skip it if it were still there. File.Delete does nothing when the
                    // file is absent, so the step also works when the file was never installed.
                    try { 
                        //先删除,再解压
                        System.IO.File.Delete(Application.StartupPath + "\\AndroidWebSevice.asmx");
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        // The output folder is the program root, so every entry in the archive
                        // lands there. Any other root file the archive carries is kept unchanged
                        // if it already exists, because of -aos.
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\AndroidWebSevice.zip\"  -y  -aos -o\"" + Application.StartupPath + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\AndroidWebSevice.zip");
                    }
                    catch { }
                }
                //Global.asax
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\Global.zip"))
                {
                    // The archive name drops the target's extension: Global.zip pairs with
                    // Global.asax, which is deleted just before extraction.
                    try
                    {
                        //先删除,再解压
                        System.IO.File.Delete(Application.StartupPath + "\\Global.asax");
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\Global.zip\"  -y  -aos -o\"" + Application.StartupPath + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\Global.zip");
                    }
                    catch { }
                }
                //Handler1.ashx
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\Handler1.zip"))
                {
                    // Handler1.zip pairs with Handler1.ashx in the program root. The delete,
                    // extract, wait and remove steps run in the same order as above.
                    try
                    {
                        //先删除,再解压
                        System.IO.File.Delete(Application.StartupPath + "\\Handler1.ashx");
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\Handler1.zip\"  -y  -aos -o\"" + Application.StartupPath + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\Handler1.zip");
                    }
                    catch { }
                }
                //packages.config
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\packages.zip"))
                {
                    // packages.zip pairs with packages.config in the program root.
                    try
                    {
                        //先删除,再解压
                        System.IO.File.Delete(Application.StartupPath + "\\packages.config");
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\packages.zip\"  -y  -aos -o\"" + Application.StartupPath + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\packages.zip");
                    }
                    catch { }
                }
                //ReadImages.ashx
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\ReadImages.zip"))
                {
                    // ReadImages.zip pairs with ReadImages.ashx in the program root.
                    try
                    {
                        //先删除,再解压
                        System.IO.File.Delete(Application.StartupPath + "\\ReadImages.ashx");
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\ReadImages.zip\"  -y  -aos -o\"" + Application.StartupPath + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\ReadImages.zip");
                    }
                    catch { }
                }
                //TableCSVS_API.asmx
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\TableCSVS_API.zip"))
                {
                    // TableCSVS_API.zip pairs with TableCSVS_API.asmx in the program root.
                    try
                    {
                        //先删除,再解压
                        System.IO.File.Delete(Application.StartupPath + "\\TableCSVS_API.asmx");
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\TableCSVS_API.zip\"  -y  -aos -o\"" + Application.StartupPath + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\TableCSVS_API.zip");
                    }
                    catch { }
                }
                //Web.config
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\UpDateFile\\Web.zip"))
                {
                    // Web.zip replaces Web.config before the seeding step below. That step can
                    // still overwrite the file from Web_Space.config when it has no WLTVersion
                    // key.
                    try
                    {
                        //先删除,再解压
                        System.IO.File.Delete(Application.StartupPath + "\\Web.config");
                        Process Myfile = new Process();
                        Myfile.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Myfile.StartInfo.FileName = Application.StartupPath + "\\7z.exe";
                        Myfile.StartInfo.Arguments = " x \"" + Application.StartupPath + "\\UpDateFile\\Web.zip\"  -y  -aos -o\"" + Application.StartupPath + "\"";
                        Myfile.Start();
                        Myfile.WaitForExit();
                        File.Delete(Application.StartupPath + "\\UpDateFile\\Web.zip");
                    }
                    catch { }
                }
                #endregion
                #endregion
             
                //初始化数据
                //首先判断系统配置文件DataCfgXml.DB
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\SystemConfig\\DataCfgXml.DB") == false)
                {
                    //不存在.那么直接初始化文件
                    File.Copy(Application.StartupPath + "\\SystemConfig\\DataCfgXml_Space.DB", Application.StartupPath + "\\SystemConfig\\DataCfgXml.DB");
                }
                //判断软件的配置文件及初始化
                if (InstallData.Boo_FileExist(Application.StartupPath + "\\Web.config"))
                {
                    // IsWeb starts true and is cleared only when an appSettings entry has
                    // WLTVersion as its first attribute value. A Web.config without that key is
                    // treated as not yet prepared and is overwritten from the template.
                    Boolean IsWeb = true;
                    String strWebPath = AppDomain.CurrentDomain.BaseDirectory + "\\Web.config";
                    XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    try
                    {
                        xmlDoc.Load(strWebPath);
                    }
                    catch
                    {
                        // Application.Exit does not stop this method, so execution continues. The
                        // unloaded document has a null DocumentElement, so SelectNodes throws into
                        // the outer catch, which shows its own message and ends the process.
                        MessageBox.Show("配置文件写入失败,请检查！");
                        PubClass.PubClass.exit = true;
                        Application.Exit();
                    }

                    XmlNodeList appList = xmlDoc.DocumentElement.SelectNodes("appSettings/add");
                    foreach (XmlNode isWebs in appList)
                    {
                        // Attributes[0] is the first attribute in document order, so this match
                        // needs key to come before value in each add element.
                        if (isWebs.Attributes[0].Value == "WLTVersion")
                        {
                            IsWeb = false;
                            break;
                        }
                    }
                    xmlDoc.Clone();
                    //初始化其配置文件
                    if (IsWeb)
                    {
                        // Overwrite is true here because Web.config exists. The else branch below
                        // copies without overwrite because the file is missing there.
                        File.Copy(Application.StartupPath + "\\SystemConfig\\Web_Space.config", Application.StartupPath + "\\Web.config", true);
                    }
                }
                else
                {
                    File.Copy(Application.StartupPath + "\\SystemConfig\\Web_Space.config", Application.StartupPath + "\\Web.config");
                }
            }
            catch
            {
                // Reached when a template (DataCfgXml_Space.DB or Web_Space.config) is missing or
                // when Web.config cannot be read. The process ends without running FrmLoad.
                MessageBox.Show("系统文件丢失！请重新安装软件！", "提示！", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                System.Environment.Exit(0);
            }
            // FrmLoad runs only after the files above are in place, because it reads the settings
            // and rewrites Web.config. The context menu is enabled only after FrmLoad returns.
            FrmLoad();
            contextMenuStrip1.Enabled = true;
        }

        /// <summary>
        /// 主窗体加载事件
        /// </summary>
        public void FrmLoad()
        {
             
            // First stage of FrmLoad: an exception while reading any SqlSource setting ends the
            // process, since nothing after it works without them. Here IfOptZT is forced to "true"
            // and only the server name is copied to PubClass. The other shared fields are filled
            // only after the connection test passes.
            try
            {
                SqlServer = PubClass.PubXml.GetXml("ServerIp", "SqlSource");
                SqlUser = PubClass.PubXml.GetXml("SqlUser", "SqlSource");
                SqlPwd = PubClass.PubXml.GetXml("SqlPwd", "SqlSource");
                EditionName = PubClass.PubXml.GetXml("Edition", "SqlSource");
                SqlDbs = PubClass.PubXml.GetXml("SqlDataBase", "SqlSource");
                ifopt = PubClass.PubXml.GetXml("ifopt", "SqlSource");
                PubClass.PubClass.IfOptZT = "true";
                PubClass.PubClass.SqlServer = SqlServer;
                try
                {
                    // NotifyIcon.Text throws when the text exceeds the platform's length limit,
                    // and the inner catch keeps that away from the outer handler, which would end
                    // the process. SqlDbs and port shown here are the shared values, which may
                    // still be empty or 0 at this point.
                    notifyIcon1.Text = "服务器:" + PubClass.PubClass.SqlServer + "\r\n" +
                                      "对接数据库:" + PubClass.PubClass.SqlDbs + "\r\n" +
                                      "端口:" + PubClass.PubClass.port;
                }
                catch { }
            }
            catch (Exception E)
            {
                MessageBox.Show("连接 配置文件 数据库失败！,请检查后再运行程序！" + E.Message,
                    "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
                PubClass.PubClass.exit = true;
                Environment.Exit(0);
            }


            try
            {
                // All three SQL Server strings use the same server and credentials: one for
                // master, one for the configured database, and one with an empty database name.
                // The empty-database string is the one written into Web.config as
                // ConnectionString, and the master string as ConnectionTest.
                DbHelperSQL.connectionStringtext = DbHelperSQL.BuildConnectionString(SqlServer, "master", SqlUser, SqlPwd);
                DbHelperSQL.connectionString = DbHelperSQL.BuildConnectionString(SqlServer, SqlDbs, SqlUser, SqlPwd);

                String ts_Cfg = DbHelperSQL.BuildConnectionString(SqlServer, "", SqlUser, SqlPwd);
                // The SQLite string points at SystemConfig\AppDataModel.DB under RunAddress, which
                // Sevice_Load set to the startup folder.
                DbHelperSQLite.connectionString = "Data Source=" + PubClass.PubClass.RunAddress + "\\SystemConfig\\AppDataModel.DB";

                try
                {

                    // Only an exception leads to the message below. A false return, which
                    // SetWebConfig gives after showing its own message, is ignored and startup
                    // continues.
                    Sevice.SetWebConfig(ts_Cfg, EditionName, DbHelperSQL.connectionStringtext);
                }
                catch
                {
                    MessageBox.Show("配置网站接口时设置连接失败,请提交反馈，谢谢!");
                    PubClass.PubClass.exit = true;
                    // Application.Exit returns normally, so the connection check below still runs
                    // after this.
                    System.Windows.Forms.Application.Exit();
                }
                //初始化
                if (new WlgjBLL.Install().IsOpen() == false)
                {
                    MessageBox.Show("连接SQL服务器失败,请重新设置数据库连接!原因:SQL数据库服务可能没有在运行!", "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    Frm_SetIntercalate f = new Frm_SetIntercalate();
                    // ShowDialog blocks until the setup form closes. When closeok is false the
                    // process ends. When it is true this method just returns, without start() and
                    // without the setup form shown by the other branch.
                    f.ShowDialog();

                    if (f.closeok == false)
                    {
                        MessageBox.Show("请先设置数据库，谢谢。程序即将退出！");
                        //退出系统
                        PubClass.PubClass.exit = true;
                        Environment.Exit(0);
                    }
                }
                else
                {
                    //读取成功以后再进行处理
                    if (PubClass.PubClass.SqlDbs.Length == 0)
                    {
                        // Each shared setting is filled from the local copy only when it is still
                        // empty, so a value already placed in PubClass takes precedence. Reading
                        // Length requires these shared fields to be non-null.
                        PubClass.PubClass.SqlDbs = SqlDbs;
                    }
                    if (PubClass.PubClass.EditionName.Length == 0)
                    {
                        PubClass.PubClass.EditionName = EditionName;
                    }
                    if (PubClass.PubClass.SqlUser.Length == 0)
                    {
                        PubClass.PubClass.SqlUser = SqlUser;
                    }
                    if (PubClass.PubClass.SqlServer.Length == 0)
                    {
                        PubClass.PubClass.SqlServer = SqlServer;
                    }
                    if (PubClass.PubClass.SqlPwd.Length == 0)
                    {
                        PubClass.PubClass.SqlPwd = SqlPwd;
                    }
                    // port is still 0 here because nothing in this class sets it.
                    PubClass.PubClass.port = port;

                    // DB\Belrator.db lies in the same DB folder that SetWebConfig wrote into
                    // Web.config as SqliteFileData. It is separate from the AppDataModel.DB file
                    // used by DbHelperSQLite.
                    PubClass.PubClass.SqliteFileData = Application.StartupPath + @"\DB\Belrator.db";

                    // start() only shows a balloon tip. The sleep that follows blocks the UI
                    // thread for five seconds before the next tip.
                    start();
                    //延时5秒，等待服务启动
                    Thread.Sleep(5000);

                    //在启动完毕以后
                    notifyIcon1.ShowBalloonTip(3, PubClass.PubClass.SystemName + "温馨提示您", "系统正在启动中.请稍等...", ToolTipIcon.Info);

                    // The setup form opens non-modally with the current shared settings. This form
                    // hides again, so the tray icon is its only visible part.
                    Frm_SetIntercalate f = new Frm_SetIntercalate(PubClass.PubClass.SqlServer,
                                    PubClass.PubClass.SqlUser, PubClass.PubClass.SqlPwd, PubClass.PubClass.port);
                    f.Show();
                    this.Hide();
                }
            }
            catch
            {
            }
        }


       
        /// <summary>
        /// 启动服务
        /// </summary>
        private void start()
        {
            // Any exception from the balloon call is treated as fatal. exit is set before
            // Application.Exit so the closing handler does not cancel the close.
            try
            {
                notifyIcon1.ShowBalloonTip(3, PubClass.PubClass.SystemName + "温馨提示您", "系统正在运行中。。。\n右键单击图标可选择相应功能！", ToolTipIcon.Info);
            }
            catch (Exception ex)
            {
                MessageBox.Show("系统发生致命问题，需要关闭！错误代码：" + ex.ToString());
                PubClass.PubClass.exit = true;
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// 监测端口是否可用
        /// </summary>
        private void ports()
        {

            Process p = new Process();
            p.StartInfo = new ProcessStartInfo("netstat", "-a -n");
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;//运行窗口隐藏
            p.StartInfo.RedirectStandardOutput = true;
            p.Start();
            string ShowStr = p.StandardOutput.ReadToEnd();
            if (ShowStr.ToLower().IndexOf(port.ToString()) >= 0)
            {
                MessageBox.Show("系统检测到" + PubClass.PubClass.SystemName + "端口号" + port + "端口被占用，请修改！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                p.Close();//运行结束立马关掉netstat运行窗口   
            }
        }

        /// <summary>
        /// 设置网站web.config,1. 数据库设置,端口
        /// </summary>
        /// <returns></returns>
        public static Boolean SetWebConfig(String strsql, String version, String strsqltest)
        {
            //0.判断文件的配置
            String strWebPath = AppDomain.CurrentDomain.BaseDirectory + "\\Web.config";
            // The DB folder written as a SQLite-style Data Source prefix ending in a backslash.
            // This is the value stored in SqliteFileData.
            String Strfilepath = "Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "\\DB\\";

            XmlDocument xmlDoc = new System.Xml.XmlDocument();
            try
            {
                // If loading fails, a message is shown and false is returned without the file
                // being touched.
                xmlDoc.Load(strWebPath);
            }
            catch
            {
                MessageBox.Show("配置文件写入失败,请稍后再试！");
                return false;
            }


            // The appSettings entries are collected before GyVersion may be appended, so a newly
            // added entry is not visited by the loop below.
            XmlNodeList appList = xmlDoc.DocumentElement.SelectNodes("appSettings/add");
            try
            { //增加额外的版本控制2013-10-14

                //节点是否存在
                System.Xml.XmlNode node_FormType = xmlDoc.SelectSingleNode("//appSettings/add[@key='GyVersion']");
                if (node_FormType == null)
                {
                    //表示节点不存在
                    System.Xml.XmlElement PointChatLoc = xmlDoc.CreateElement("add");
                    PointChatLoc.SetAttribute("key", "GyVersion");
                    PointChatLoc.SetAttribute("value", PubClass.PubClass.SerVer + "~" + PubClass.PubClass.SerEdition);
                    xmlDoc.SelectSingleNode("//appSettings").AppendChild(PointChatLoc);
                }
                else
                {
                    //有的话,
                    node_FormType.Attributes[1].Value = PubClass.PubClass.SerVer + "~" + PubClass.PubClass.SerEdition;
                }
            }
            catch (Exception)
            {
            }



            // For each entry, the key in attribute 0 selects the setting and attribute 1 is
            // replaced only when it differs. ConnectionString gets strsql, MdVersion the version,
            // SqliteFileData the DB folder path and ConnectionTest strsqltest. An entry with fewer
            // than two attributes throws here, and that exception goes to the caller.
            foreach (XmlNode isWebs in appList)
            {
                //是否接口是否启用
                XmlAttributeCollection XmlAtt = isWebs.Attributes;
                if (XmlAtt[0].Value == "ConnectionString" && XmlAtt[1].Value != strsql)
                {
                    XmlAtt[1].Value = strsql;
                }
                //授权版本
                if (XmlAtt[0].Value == "MdVersion" && XmlAtt[1].Value != version)
                {
                    XmlAtt[1].Value = version;
                }


                //SqliteFileData
                if (XmlAtt[0].Value == "SqliteFileData" && XmlAtt[1].Value != Strfilepath)
                {
                    XmlAtt[1].Value = Strfilepath;
                }
                if (XmlAtt[0].Value == "ConnectionTest" && XmlAtt[1].Value != strsqltest)
                {
                    XmlAtt[1].Value = strsqltest;
                }
            }
            try
            { //增加额外的版本控制2013-10-14
                // Save runs on every successful load, whether or not any value differed. true is
                // returned only when writing the file succeeds.
                xmlDoc.Save(strWebPath);
                return true;
            }
            catch
            {
                MessageBox.Show("配置文件写入失败,请稍后再试！");
                return false;
            }
        }
        #endregion

        #region 界面调用渠道
        /// <summary>
        /// Unless the shared exit flag is set, closing is cancelled and the form only hides, with
        /// the tray icon kept visible. The menu handlers that call Close rely on this. The exit
        /// handlers set the flag before Application.Exit so that closing is not cancelled there.
        /// </summary>
        private void Sevice_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!PubClass.PubClass.exit)
            {
                e.Cancel = true;
                this.Hide();
                notifyIcon1.Visible = true;
            }
        }

        /// <summary>
        /// Attached to the menu strip's ItemClicked event but empty. Items act only through their
        /// own Click handlers.
        /// </summary>
        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }
        /// <summary>
        /// Each double-click opens a new FrmMain. Close here only hides this form because of the
        /// closing handler, so the tray icon stays.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            FrmMain f = new FrmMain();
            f.Show();
            this.Close();
        }
        /// <summary>
        /// The first context-menu item behaves like the tray double-click: it opens a new FrmMain
        /// and hides this form.
        /// </summary>
        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {
            FrmMain f = new FrmMain();
            f.Show();
            this.Close();
        }

        /// <summary>
        /// After confirmation, sets exit and calls Application.Exit, which closes the open forms
        /// and ends the message loop. Cancel leaves everything running.
        /// </summary>
        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            try
            {
                if (System.Windows.Forms.MessageBox.Show("请问确定要退出程序吗？", PubClass.PubClass.SystemName + "提示您", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        PubClass.PubClass.exit = true;

                    }
                    catch
                    {
                    }

                    System.Windows.Forms.Application.Exit();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the shared login user, password and admin flag. Close then only hides this form.
        /// </summary>
        private void 注销ToolStripMenuItem_Click(object sender, EventArgs e)
        { //注销登陆
            PubClass.PubClass.LoginUser = string.Empty;
            PubClass.PubClass.LoginPwd = string.Empty;
            PubClass.PubClass.admin = false;
            this.Close();

        }

        /// <summary>
        /// Close runs before Show, but because it only hides this form, the register window still
        /// opens.
        /// </summary>
        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        { //软件注册
            Frm_Register f = new Frm_Register();
            this.Close();
            f.Show();
        }

        /// <summary>
        /// Help.chm is opened through the shell's file association. A missing file or association
        /// is swallowed silently.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        { //帮助文件
            try
            {
                System.Diagnostics.Process.Start(PubClass.PubClass.RunAddress + @"\Help.chm");


            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the context-menu exit, this handler also calls Environment.Exit right after
        /// Application.Exit. That ends the process even if other forms or threads are still
        /// running.
        /// </summary>
        private void 退出ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                if (System.Windows.Forms.MessageBox.Show("请问确定要退出程序吗？", PubClass.PubClass.SystemName + "提示您", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        PubClass.PubClass.exit = true;

                    }
                    catch
                    {
                    }

                    System.Windows.Forms.Application.Exit();
                    System.Environment.Exit(0);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// These four menu-strip handlers are attached in InitializeComponent but have empty
        /// bodies, so clicking those items does nothing.
        /// </summary>
        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {//软件注册

        }

        private void 数据库设置ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
        }

        private void 控制中心ToolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        private void 权限管理ToolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reads the server, user and password fresh from the SqlSource settings instead of using
        /// the fields. It then opens the setup form with port 0 and hides this form.
        /// </summary>
        private void toolStripMenuItem7_Click(object sender, EventArgs e)
        {   //定义变量来接收数据
            String SqlServer = PubClass.PubXml.GetXml("ServerIp", "SqlSource");
            String SqlUser = PubClass.PubXml.GetXml("SqlUser", "SqlSource");
            String SqlPwd = PubClass.PubXml.GetXml("SqlPwd", "SqlSource");

            Frm_SetIntercalate f = new Frm_SetIntercalate(SqlServer, SqlUser, SqlPwd, 0);
            f.Show();
            this.Hide();
        }

        /// <summary>
        /// Close only hides this form, so the about window opens while the tray icon stays.
        /// </summary>
        private void toolStripMenuItem9_Click(object sender, EventArgs e)
        {
            Frm_about f = new Frm_about();
            this.Close();
            f.Show();
        }

        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Owns the tray icon and the context menu, so Dispose below releases both together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 注销ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 退出ToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 控制中心ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 数据库设置ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 权限管理ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 注销系统ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 退出ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also releases the tray icon and the context menu that were
            // created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer code: builds the tray icon with a seven-item context menu, a menu strip with a
        /// 设置 drop-down, and the Load and FormClosing hooks. WindowState Minimized keeps the window
        /// out of view until Load hides it. The tray tooltip set here is replaced in Sevice_Load
        /// and again in FrmLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sevice));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.注销ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.控制中心ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.数据库设置ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.权限管理ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.注销系统ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.退出ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "管家婆物果易";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem5,
            this.toolStripMenuItem7,
            this.注销ToolStripMenuItem,
            this.toolStripMenuItem4,
            this.toolStripMenuItem2,
            this.toolStripMenuItem9,
            this.退出ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 180);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem5.Text = "控制中心";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.toolStripMenuItem5_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem7.Text = "数据库设置";
            this.toolStripMenuItem7.Click += new System.EventHandler(this.toolStripMenuItem7_Click);
            // 
            // 注销ToolStripMenuItem
            // 
            this.注销ToolStripMenuItem.Name = "注销ToolStripMenuItem";
            this.注销ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.注销ToolStripMenuItem.Text = "注销系统";
            this.注销ToolStripMenuItem.Click += new System.EventHandler(this.注销ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem4.Text = "软件注册";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMenuItem4_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem2.Text = "帮助文件";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.退出ToolStripMenuItem.Text = "退出";
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.设置ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(284, 25);
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // 设置ToolStripMenuItem
            // 
            this.设置ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.控制中心ToolStripMenuItem1,
            this.数据库设置ToolStripMenuItem1,
            this.权限管理ToolStripMenuItem1,
            this.注销系统ToolStripMenuItem,
            this.toolStripMenuItem6,
            this.toolStripMenuItem3,
            this.toolStripMenuItem1,
            this.toolStripMenuItem8,
            this.退出ToolStripMenuItem1});
            this.设置ToolStripMenuItem.Name = "设置ToolStripMenuItem";
            this.设置ToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.设置ToolStripMenuItem.Text = "设置";
            // 
            // 控制中心ToolStripMenuItem1
            // 
            this.控制中心ToolStripMenuItem1.Name = "控制中心ToolStripMenuItem1";
            this.控制中心ToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.控制中心ToolStripMenuItem1.Text = "控制中心";
            this.控制中心ToolStripMenuItem1.Click += new System.EventHandler(this.控制中心ToolStripMenuItem1_Click);
            // 
            // 数据库设置ToolStripMenuItem1
            // 
            this.数据库设置ToolStripMenuItem1.Name = "数据库设置ToolStripMenuItem1";
            this.数据库设置ToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.数据库设置ToolStripMenuItem1.Text = "数据库设置";
            this.数据库设置ToolStripMenuItem1.Click += new System.EventHandler(this.数据库设置ToolStripMenuItem1_Click);
            // 
            // 权限管理ToolStripMenuItem1
            // 
            this.权限管理ToolStripMenuItem1.Name = "权限管理ToolStripMenuItem1";
            this.权限管理ToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.权限管理ToolStripMenuItem1.Text = "权限管理";
            this.权限管理ToolStripMenuItem1.Click += new System.EventHandler(this.权限管理ToolStripMenuItem1_Click);
            // 
            // 注销系统ToolStripMenuItem
            // 
            this.注销系统ToolStripMenuItem.Name = "注销系统ToolStripMenuItem";
            this.注销系统ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.注销系统ToolStripMenuItem.Text = "注销系统";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem6.Text = "注册信息";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem3.Text = "软件注册";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem1.Text = "帮助文件";
            // 
            // 退出ToolStripMenuItem1
            // 
            this.退出ToolStripMenuItem1.Name = "退出ToolStripMenuItem1";
            this.退出ToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.退出ToolStripMenuItem1.Text = "退出";
            this.退出ToolStripMenuItem1.Click += new System.EventHandler(this.退出ToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem9.Text = "关于";
            this.toolStripMenuItem9.Click += new System.EventHandler(this.toolStripMenuItem9_Click);
            // 
            // Sevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Sevice";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sevice";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Sevice_FormClosing);
            this.Load += new System.EventHandler(this.Sevice_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
