/*
 * Collects a SQL Server address, user name and password, fills them in from saved XML settings or
 * from constructor arguments, and on the next-step button makes them the program's database
 * settings. That handler copies the text into PubClass static fields and DbHelperSQL static
 * connection strings before any Install call runs. It then checks the connection, writes the
 * values back to the XML settings, creates the databases, rewrites Web.config through SetWebConfig
 * and opens Frm_ChageVersion. btn_cancel_Click repeats the same setup and connection check, then
 * either closes the form or offers to exit the program.
 */
using System;
using System.Windows.Forms;
using CalmeVik.PubClass;
using Maticsoft.DBUtility;
using Wlgj.DBUtility;
using ClassLibraryMD;
using System.Xml;
using WlgjBLL;
using LanvaTro;

namespace CalmeVik
{
    public partial class Frm_SetIntercalate : System.Windows.Forms.Form
    {
        /// <summary>
        /// Filled only by the four-argument constructor; Load prefers these over the saved XML
        /// values only when ip is non-empty.
        /// </summary>
        public string ip = "";
        public string sqluser = "";
        public string sqlpwd = "";

        /// <summary>
        /// Set true once the connection check passes; btn_cancel_Click reads it to choose between
        /// closing the form and asking whether to quit.
        /// </summary>
        public bool closeok;

        private int port = -1;
        private int port2 = -1;

        public int portt = 0;
        public bool sucess = false;
        public Frm_SetIntercalate()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Passing an empty sqlip makes Load ignore all three passed values and use the XML
        /// settings instead.
        /// </summary>
        public Frm_SetIntercalate(string sqlip,string sqluserid,string sqlpwdd ,int pport)
        {
            InitializeComponent();
            ip = sqlip;
            sqluser = sqluserid;
            sqlpwd = sqlpwdd;
            portt = pport;
        }


        private void Frm_SetIntercalate_Load(object sender, EventArgs e)
        {
            try
            {
                string serverip = PubClass.PubXml.GetXml("ServerIp", "SqlSource");
                string sqluserr = PubClass.PubXml.GetXml("SqlUser", "SqlSource");
                string sqlpwdd = PubClass.PubXml.GetXml("SqlPwd", "SqlSource");

                // Saved XML values are used when no ip was passed in. When no ServerIp is
                // stored, the default server address is shown.
                if (ip=="")
                {
                    if (serverip.ToString().Trim() == "")
                    {
                        tbxser.Text = "127.0.0.1,1433";
                        txtboxsqluser.Text = sqluserr;
                        tbxpwd.Text = sqlpwdd;
                    }
                    else
                    {
                        tbxser.Text = serverip;
                        txtboxsqluser.Text = sqluserr;
                        tbxpwd.Text = sqlpwdd;
                    }
                }
                else
                {
                    tbxser.Text = ip.ToString()==""?"127.0.0.1,1433":ip.ToString();
                    txtboxsqluser.Text = sqluser;
                    tbxpwd.Text = sqlpwd;
                }
            }
            catch
            {

            }


        }

        /// <summary>
        /// Validates the server box, sets shared connection state, checks the connection, saves
        /// settings, creates databases, updates Web.config and hands over to Frm_ChageVersion, in
        /// that order.
        /// </summary>
        private void btn_down_Click(object sender, EventArgs e)
        {
            // Rejects blank or whitespace-only text and the one fixed literal before any static
            // state is changed.
            if (string.IsNullOrEmpty(this.tbxser.Text.ToString().Trim())  || this.tbxser.Text.ToString().Trim()=="空")
            {
                MessageBox.Show("请先输入服务器地址！","消息！",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return;
            }

            try
            {
                // The raw box text stored here is what later goes to the XML file and into the
                // Web.config strings.
                PubClass.PubClass.SqlServer = this.tbxser.Text.ToString();
                PubClass.PubClass.SqlUser = this.txtboxsqluser.Text.ToString();
                PubClass.PubClass.SqlPwd = this.tbxpwd.Text.ToString();

                // With RunAddress "C:\App" this gives "Data
                // Source=C:\App\SystemConfig\AppDataModel.DB".
                Maticsoft.DBUtility.DbHelperSQLite.connectionString = "Data Source=" + CalmeVik.PubClass.PubClass.RunAddress + "\\SystemConfig\\AppDataModel.DB";

                // The master connection is used for the open check and for creating databases. The
                // second string targets RalmevelSystemData, which may not exist until
                // CreateSqlDBAndData runs. Values are trimmed here, but the PubClass fields set
                // above keep the untrimmed text.
                DbHelperSQL.connectionStringtext = DbHelperSQL.BuildConnectionString(tbxser.Text.ToString().Trim(), "master", txtboxsqluser.Text.ToString().Trim(), tbxpwd.Text.ToString().Trim());

                DbHelperSQL.connectionStringtextSqlNew = DbHelperSQL.BuildConnectionString(tbxser.Text.ToString().Trim(), "RalmevelSystemData", txtboxsqluser.Text.ToString().Trim(), tbxpwd.Text.ToString().Trim());

                // On failure the static connection strings stay set to the new values, but no XML
                // is written and closeok is unchanged.
                if (!new WlgjBLL.Install().IsOpen())
                {
                    MessageBox.Show ("连接SQL服务器失败,请重新设置数据库连接!");
                    return;
                }

                closeok = true;

                CalmeVik.PubClass.PubXml.UpdateXml("ServerIp", CalmeVik.PubClass.PubClass.SqlServer, "SqlSource");
                CalmeVik.PubClass.PubXml.UpdateXml("SqlUser",  CalmeVik.PubClass.PubClass.SqlUser, "SqlSource");
                CalmeVik.PubClass.PubXml.UpdateXml("SqlPwd", CalmeVik.PubClass.PubClass.SqlPwd, "SqlSource");
                // Saves PubClass.port, not this form's port, port2 or portt fields.
                CalmeVik.PubClass.PubXml.UpdateXml("Ports", CalmeVik.PubClass.PubClass.port + "", "SqlSource");

                WlgjBLL.Install IinsDB = new WlgjBLL.Install();
                // The folder is created only when it is missing, so a second run reuses it.
                string dbdatapath = Application.StartupPath + "\\SqlDataBase";

                if (!System.IO.Directory.Exists(dbdatapath))
                {
                    System.IO.Directory.CreateDirectory(dbdatapath);
                }
                // The three creation calls run in this order; an exception from any of them goes
                // to the catch below and the form stays open.
                InstallData.CreateSqlDBAndData();
                IinsDB.NewCreateDB(CalmeVik.PubClass.PubClass.Virtuallnamee);
                IinsDB.CreateZt();

                // The first string has an empty database name and the second names master; the
                // version argument is empty, so a MdVersion entry is overwritten with an empty
                // value.
                string strsql = DbHelperSQL.BuildConnectionString(CalmeVik.PubClass.PubClass.SqlServer, "", CalmeVik.PubClass.PubClass.SqlUser, CalmeVik.PubClass.PubClass.SqlPwd);
                string strsqltest = DbHelperSQL.BuildConnectionString(CalmeVik.PubClass.PubClass.SqlServer, "master", CalmeVik.PubClass.PubClass.SqlUser, CalmeVik.PubClass.PubClass.SqlPwd);
                SetWebConfig(strsql, "", strsqltest);
       

                // The next form is created before this one closes and shown after.
                Frm_ChageVersion frm = new Frm_ChageVersion();
                this.Close();
                frm.Show();

            }
            catch (Exception ex)
            {
                // Settings written before the failure, such as the XML values, stay in place.
                System.Windows.Forms.MessageBox.Show("连接数据库失败！错误信息：" + ex.ToString() + "", "系统提示！", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }

        }
        /// <summary>
        /// Loads Web.config from the application base directory and sets the value of each
        /// appSettings/add entry whose key matches ConnectionString, MdVersion, SqliteFileData or
        /// ConnectionTest. It returns false after showing a message if loading or saving fails,
        /// otherwise true.
        /// </summary>
        public static bool SetWebConfig(string strsql, string version, string strsqltest)
        {
            string Dir = AppDomain.CurrentDomain.BaseDirectory + @"\" + "Web.config";
            // With BaseDirectory "C:\App" the value becomes "Data Source=C:\App\DB\".
            string fileStr = "Data Source=" + AppDomain.CurrentDomain.BaseDirectory + @"\DB\";
            XmlDocument doc = new System.Xml.XmlDocument();
            try
            {
                doc.Load(Dir);
            }
            catch
            {
                MessageBox.Show("配置文件写入失败,请稍后再试！");
                return false;
            }

            foreach (XmlNode node in doc.DocumentElement.SelectNodes("appSettings/add"))
            {
                XmlAttributeCollection c = node.Attributes;
                // Attributes are read by position, so each add element must list its key first and
                // its value second.
                if (c[0].Value == "ConnectionString")
                {
                    // The inequality checks only skip equal writes; the document is saved below in
                    // every case.
                    if (c[1].Value != strsql)
                    {
                        c[1].Value = strsql;
                    }
                }

                if (c[0].Value == "MdVersion")
                {
                    if (c[1].Value != version)
                    {
                        c[1].Value = version;
                    }
                }
                if (c[0].Value == "SqliteFileData")
                {
                    if (c[1].Value != fileStr)
                    {
                        c[1].Value = fileStr;
                    }
                }
                if (c[0].Value == "ConnectionTest")
                {
                    if (c[1].Value != strsqltest)
                    {
                        c[1].Value = strsqltest;
                    }
                }
            }
            try
            {
                doc.Save(Dir);
                return true;
            }
            catch
            {
                MessageBox.Show("配置文件写入失败,请稍后再试！");
                return false;
            }
        }

        /// <summary>
        /// Needs all three boxes non-empty (untrimmed), then rebuilds the same static state and
        /// checks the connection. It closes the form when the check passes; otherwise it asks
        /// whether to exit the application.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.tbxser.Text.ToString()) && !string.IsNullOrEmpty(this.txtboxsqluser.Text.ToString()) && !string.IsNullOrEmpty(this.tbxpwd.Text.ToString()))
                {
                    CalmeVik.PubClass.PubClass.SqlServer = this.tbxser.Text.ToString();
                    CalmeVik.PubClass.PubClass.SqlUser = this.txtboxsqluser.Text.ToString();
                    CalmeVik.PubClass.PubClass.SqlPwd = this.tbxpwd.Text.ToString();

                    Maticsoft.DBUtility.DbHelperSQLite.connectionString = "Data Source=" + CalmeVik.PubClass.PubClass.RunAddress + "\\SystemConfig\\AppDataModel.DB";

                    DbHelperSQL.connectionStringtext = DbHelperSQL.BuildConnectionString(tbxser.Text.ToString().Trim(), "master", txtboxsqluser.Text.ToString().Trim(), tbxpwd.Text.ToString().Trim());

                    DbHelperSQL.connectionStringtextSqlNew = DbHelperSQL.BuildConnectionString(tbxser.Text.ToString().Trim(), "RalmevelSystemData", txtboxsqluser.Text.ToString().Trim(), tbxpwd.Text.ToString().Trim());

                    if (!new WlgjBLL.Install().IsOpen())
                    {
                        MessageBox.Show("连接SQL服务器失败,请重新设置数据库连接!");
                        closeok = false;
                    }
                    else
                    {
                        closeok = true;
                    }
                }
                else
                {
                    closeok = false;
                }

                // closeok is false both for an empty box and for a failed connection, so either
                // one leads to the exit prompt.
                if (closeok)
                {
                    Close();
                }
                else
                {
                    // Choosing Cancel here leaves the form open with the entered values.
                    if (MessageBox.Show("请问确定要退出程序吗？", PubClass.PubClass.SystemName + "提示您", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Hand) == DialogResult.OK)
                    {
                        try
                        {
                            // The exit flag is set before Application.Exit is called.
                            CalmeVik.PubClass.PubClass.exit = true;
                        }
                        catch { }
                        Application.Exit();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Copies the current PubClass server, user and password values back into the three boxes,
        /// the reverse of the copy made in btn_down_Click.
        /// </summary>
        public void releasedata()
        {
            this.tbxser.Text = CalmeVik.PubClass.PubClass.SqlServer;
            this.txtboxsqluser.Text = CalmeVik.PubClass.PubClass.SqlUser;
            this.tbxpwd.Text = CalmeVik.PubClass.PubClass.SqlPwd;
        }
    }
}
