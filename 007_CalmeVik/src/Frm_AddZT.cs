/*
 * Adds a new account set or edits an existing one, using the combo boxes and name box on this
 * form. On load, the edition-type combo is filled from a local SQLite table, the type passed to
 * the six-argument constructor is preselected, and the matching software list is loaded and
 * preselected. The database combo is only filled with server databases when it is clicked. Save
 * checks the inputs, then updates the record when an account id was given or adds one after a
 * count limit check, and in both cases checks for a duplicate name. It then points the shared
 * static connection strings at the chosen database and runs CreateTable, which calls FrmLoad to
 * install tables and data and then compares the database version with the program version.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using Model;
using Maticsoft.DBUtility;
using WlgjBLL;
using CalmeVik.PubClass;

namespace CalmeVik
{
    public partial class Frm_AddZT : Form
    {
        #region 自定义设置
        /// <summary>
        /// Set to true only when UpdateBelrator_Servers succeeds after a save, so the caller can
        /// read it once the form has closed.
        /// </summary>
        public bool Intercalate;
        public Frm_AddZT()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Add mode: zttid stays empty, so BtnSave_Click takes the add path.
        /// </summary>
        public Frm_AddZT(string naem)
        {
            InitializeComponent();
            virtualname = naem;
        }
        /// <summary>
        /// 修改账套  渠道 类型 软件 数据库
        /// </summary>
        /// <param name="naem">渠道</param>
        /// <param name="ztttid">帐套id</param>
        /// <param name="ztname">帐套名称</param>
        /// <param name="editionnamee">对接软件</param>
        /// <param name="editiontype">版本类型</param>
        /// <param name="dbs">数据库名称</param>
        public Frm_AddZT(string naem, string ztttid, string ztname, string editionnamee,string editiontype,string dbs)
        {
            InitializeComponent();
            virtualname = naem;
            // A non-empty zttid is what switches BtnSave_Click to the update path, and zttname is
            // kept so the duplicate-name check can be skipped when the name is unchanged.
            zttid = ztttid;
            zttname = ztname;
            editionname = editionnamee;
            EditionType = editiontype;
            Dbs = dbs;
        }
        #endregion

        #region  参数预定义
        /// <summary>
        /// Empty strings mean "no preset"; Frm_AddZT_Load tests each one with Trim() != "" before
        /// it preselects anything.
        /// </summary>
        private string zttid = "";
        private string editionname = "";
        private string EditionType = "";
        private string Dbs = "";
        private string zttname = "";
        /// <summary>
        /// Shared data-access object for every query and update on this form, except where a fresh
        /// SetIntercalate is created inline.
        /// </summary>
        private WlgjBLL.SetIntercalate dal = new SetIntercalate();
        public string virtualname = "";
      
        /// <summary>
        /// AccessEditionTypeTbl is a copy of the table bound to CbxEdiType, so a row index in it
        /// matches the combo index used in the preselection loop.
        /// </summary>
        private DataTable AccessEditionTypeTbl;
        private DataTable AccessEditionTbl;
        private DataRow AccessEditionRow;


        #endregion

        #region 窗体加载
        private void Frm_AddZT_Load(object sender, EventArgs e)
        {
            #region 版本信息
            try
            {
                // The SQLite path must be set before dal is queried, because GetListData reads
                // through DbHelperSQLite's static connection string.
                Maticsoft.DBUtility.DbHelperSQLite.connectionString = "Data Source=" + PubClass.PubClass.RunAddress + "\\SystemConfig\\AppDataModel.DB";
                DataTable dtt = new DataTable();
                dtt = dal.GetListData(" Deleted=0 order by Num  ");
               
                AccessEditionTypeTbl = dtt.Copy();

                CbxEdiType.DataSource = dtt;
                int xxx = CbxEdiType.Items.Count;
                CbxEdiType.ValueMember = "Num";
                CbxEdiType.DisplayMember = "FullName";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            #endregion

            #region 选中版本类型
            try
            {
                if (CbxEdiType.Items.Count >= 1)
                {
                    // Finds the row whose Num equals EditionType and selects that index. When
                    // EditionType is empty or nothing matches, the combo keeps whatever item the
                    // binding selected.
                    for (int co = 0; co <= AccessEditionTypeTbl.Rows.Count - 1; co++)
                    {
                        AccessEditionRow = AccessEditionTypeTbl.Rows[co];
                        if (EditionType.ToString().Trim() != "")
                        {
                            if (EditionType == AccessEditionRow["Num"].ToString().Trim())
                            {
                                // Changing SelectedIndex raises CbxEdiType_SelectedIndexChanged,
                                // which rebinds Cbx_SoftWareInfo before the next region binds it
                                // again.
                                CbxEdiType.SelectedIndex = co;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            #endregion

            #region 软件信息
            try
            {
                DataTable dttt = new DataTable();
                // The filter picks software rows whose sort equals the selected type's Num, with
                // hide=0 and deleted=0, ordered by xu. With no type selected, SelectedValue is
                // null, so ToString throws and the catch below reports it.
                dttt = dal.GetTypeListData(" sort='" + CbxEdiType.SelectedValue.ToString().Trim() + "' and hide=0 and deleted=0 order by xu ").Copy();

                AccessEditionTbl = dttt;
                Cbx_SoftWareInfo.DataSource = AccessEditionTbl;
                Cbx_SoftWareInfo.ValueMember = "Edition";
                Cbx_SoftWareInfo.DisplayMember = "FullName";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            #endregion

            #region 选中对接软件
            try
            {
                if (Cbx_SoftWareInfo.Items.Count >= 1)
                {
                    // Same preselection as above, this time matching editionname against each
                    // row's Edition column.
                    for (int co = 0; co <= AccessEditionTbl.Rows.Count - 1; co++)
                    {
                        AccessEditionRow = AccessEditionTbl.Rows[co];
                        if (editionname.ToString().Trim() != "")
                        {
                            if (editionname == AccessEditionRow["Edition"].ToString().Trim())
                            {
                                Cbx_SoftWareInfo.SelectedIndex = co;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            #endregion

              #region 数据库
            // In edit mode the stored database becomes the only item and is selected, so Save
            // passes its SelectedIndex check without the list ever being opened.
            if (Dbs.ToString().Trim() != "")
            {
                Cbx_Dbs.Items.Add(Dbs.ToString().Trim());
                Cbx_Dbs.SelectedIndex = 0;
            }
            if (zttname.ToString().Trim() != "")
            {
                txt_code.Text=zttname.ToString().Trim();
            }
         

            #endregion
        }
        #endregion

        #region 选择数据库
        private void Cbx_Dbs_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region 新建账套
        private void BtnSave_Click(object sender, EventArgs e)
        {
            string Dbsss = "";
            try
            {
                // Stops a second click while saving; each early return below re-enables it.
                BtnSave.Enabled = false;
                #region 判断是否为空
                if (txt_code.Text.ToString().Trim() == "")
                {
                    MessageBox.Show("帐套名为空，请填写！");
                    BtnSave.Enabled = true;
                    return;
                }
        
                // Cbx_Dbs has no selection when it was never clicked and no database was passed
                // in, or when a click cleared it.
                if (Cbx_Dbs.SelectedIndex == -1)
                {
                    MessageBox.Show("请先选择数据库!", "提示!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    BtnSave.Enabled = true;
                    return;
                }
                if (CbxEdiType.SelectedIndex == -1)
                {
                    string str = "请先选择版本类型!";
                    MessageBox.Show(str, "提示!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    BtnSave.Text = "保  存";
                    BtnSave.Enabled = true;
                    return;
                }
                if (Cbx_SoftWareInfo.SelectedIndex == -1)
                {
                    string str = "请先选择对接版本!";
                    MessageBox.Show(str, "提示!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    BtnSave.Text = "保  存";
                    BtnSave.Enabled = true;
                    return;
                }
                #endregion
                // Cbx_Dbs stays disabled after this point; only the catch block re-enables it.
                Cbx_Dbs.Enabled = false;          
                // A new id is generated on both paths, but only the add path uses it.
                string ztid = InstallData.GenerateId();    //账套ID  
                string zth =txt_code.Text.ToString().Trim();  //账套编号
                string  editionnum = CbxEdiType.SelectedValue.ToString().Trim();
                string editionnames = Cbx_SoftWareInfo.SelectedValue.ToString().Trim();
                // EducationName is the displayed FullName text, while editionnames is the Edition
                // value behind it.
                string EducationName = Cbx_SoftWareInfo.Text.ToString().Trim();
                Dbsss=Cbx_Dbs.Text.ToString().Trim();
                if (zttid.ToString().Trim() != "")
                {
                    // The duplicate check runs only when the name changed, so saving an unchanged
                    // name does not match its own record.
                    if (zth != zttname)
                    {
                        if (dal.UifZTinfo(txt_code.Text.ToString().Trim(), virtualname))
                        {
                            MessageBox.Show("帐套名已存在，请重新填写！");
                            txt_code.Text = "";
                            BtnSave.Enabled = true;
                            return;
                        }
                    }
                    #region 修改账套
                    // A false result here, or from AddZTinfo below, only shows a message;
                    // execution still reaches the connection-switching part after the try block.
                    if (dal.UpdateZTinfo(virtualname, zttid, zth,editionnum,editionnames, EducationName,Dbsss))
                    {
                        BtnSave.Text = "请稍候...";
                        BtnSave.Enabled = true;
                        MessageBox.Show("账套修改成功！");
                    }
                    else
                    {
                        MessageBox.Show("账套修改失败！");
                    }
                    #endregion
                }
                else
                {
                    // Counts existing account sets for virtualname. For example, with ZTCount 3
                    // and 3 existing sets, the add is refused and the form closes.
                    int zts = new WlgjBLL.Belrator_zt().GetZT(virtualname);
                    if (zts >= PubClass.PubClass.ZTCount)
                    {
                        MessageBox.Show("添加账套已超过" + PubClass.PubClass.ZTCount + "个，不允许添加！");
                        Close();
                        return;
                    }
                    #region 添加账套
                    // A true result from GetezistList means the name is already in use for this
                    // virtualname.
                    if (new SetIntercalate().GetezistList(txt_code.Text.ToString().Trim(), virtualname))
                    {
                        MessageBox.Show("账套名已存在，请重新设置！");
                        BtnSave.Enabled = true;
                        return;
                    }
                    if (dal.AddZTinfo(PubClass.PubClass.SqlServer, PubClass.PubClass.SqlUser, PubClass.PubClass.SqlPwd, virtualname, ztid, zth, editionnum, editionnames, EducationName,Dbsss))
                    {
                        MessageBox.Show("账套添加成功！");
                    }
                    else
                    {
                        MessageBox.Show("账套添加失败！");
                    }

                    #endregion
                }

            }

            catch (Exception ex)
            {
                // Returning here keeps the connection strings from being switched after an
                // exception in validation or saving.
                MessageBox.Show(ex.Message, "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Cbx_Dbs.Enabled = true;
                BtnSave.Enabled = true;
                return;
            }
            // This part runs after both the add and the edit paths. It points the shared
            // connection strings at the chosen database,
            // which CreateTable and FrmLoad depend on.
            try
            {
                // EditionName and SqlDbs are stored as statics because FrmLoad reads them from
                // PubClass rather than from this form's controls.
                PubClass.PubClass.EditionName = Cbx_SoftWareInfo.SelectedValue.ToString().Trim();
                PubClass.PubClass.SqlDbs = Dbsss;
                // Three connection strings are set: the account database, master, and
                // RalmevelSystemData. All three use the same server and credentials.
                DbHelperSQL.connectionString = DbHelperSQL.BuildConnectionString(PubClass.PubClass.SqlServer, Dbsss, PubClass.PubClass.SqlUser, PubClass.PubClass.SqlPwd);
                DbHelperSQL.connectionStringtext = DbHelperSQL.BuildConnectionString(PubClass.PubClass.SqlServer, "master", PubClass.PubClass.SqlUser, PubClass.PubClass.SqlPwd);
                DbHelperSQL.connectionStringtextSqlNew = DbHelperSQL.BuildConnectionString(PubClass.PubClass.SqlServer, "RalmevelSystemData", PubClass.PubClass.SqlUser, PubClass.PubClass.SqlPwd);
               
                // Intercalate records whether the server settings were updated with the chosen
                // database.
                if (new SetIntercalate().UpdateBelrator_Servers(PubClass.PubClass.SqlDbs))
                {
                    Intercalate = true;
                }
                   try
                    {
                        // Any failure in CreateTable is shown and swallowed, so the form still
                        // closes.
                        this.CreateTable();//
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    this.Close();
             
            }
            catch
            {
            }
            BtnSave.Enabled = true;

        }
        /// <summary>
        /// Runs FrmLoad first, then reads the stored procedure version rows to compare the database
        /// version with the program version.
        /// </summary>
        public void CreateTable()
        {
            FrmLoad();
            DataTable dts = new DataTable();
            dts.Clear();
            WlgjBLL.Install target = new WlgjBLL.Install();
            dts = target.GetSqlProcedure_SerEdition().Copy();

            int biaoshu = dts.Rows.Count;
            string sqlant = "";
            string Wooltversion = "";
            string version = "";
            for (int i = 0; i <= dts.Rows.Count - 1; i++)
            {
                // Builds sqlant in row order: a SqlProcedureVer row adds its value and a
                // SqlProcedureEdition row adds its value in brackets. For example, "V3.0" then
                // "Std" gives "V3.0[Std]", and the reverse row order gives "[Std]V3.0".
                switch (dts.Rows[i]["TypeName"].ToString().ToString().Trim())
                {
                    case "SqlProcedureVer":
                        sqlant = sqlant + dts.Rows[i]["TypeValues"].ToString().Trim(); Wooltversion = dts.Rows[i]["TypeValues"].ToString().Trim();
                        break;
                    case "SqlProcedureEdition":
                        sqlant = sqlant + "[" + dts.Rows[i]["TypeValues"].ToString().Trim() + "]"; 
                        break;
                }
            }
            // For these listed version strings DeletedB is run, and any error it throws is
            // ignored.
            if (Wooltversion.Trim() == "V2.5" || Wooltversion.Trim() == "V2.5.1" || Wooltversion.Trim() == "V2.5.2" || Wooltversion.Trim() == "V2.5.3" || Wooltversion.Trim() == "V2.5.8" || Wooltversion.Trim() == "V2.1")
            {
                try
                {
                    target.DeletedB();
                }
                catch { }
            }
            // The program version is built in the same Ver[Edition] format, so the check below is
            // an exact string comparison.
            version = PubClass.PubClass.SerVer + "[" + PubClass.PubClass.SerEdition + "]";
            if (sqlant != version)
            {
                MessageBox.Show("数据库版本：" + sqlant + "、程序版本：" + version + "，不一致！请进行" + PubClass.PubClass.SystemName + "系统升级！");
                // Isdestroy is set before the dialog opens. If the dialog does not report IsOK,
                // the exit flag is set and the application shuts down.
                Frm_SystemRestore fsr = new Frm_SystemRestore()
                {
                    Isdestroy = true
                };
                fsr.ShowDialog();
                if (!fsr.IsOK)
                {
                    MessageBox.Show("请先升级到最新版本，谢谢。程序即将退出！");
                    try
                    {
                        PubClass.PubClass.exit = true;
                    }
                    catch { }
                    System.Windows.Forms.Application.Exit();

                }
            }
            this.Close();
        }
        /// <summary>
        /// Installs the local table structure and data on first use, then creates the databases and
        /// system data for Virtuallnamee. It depends on SqlDbs and EditionName having been set in
        /// BtnSave_Click.
        /// </summary>
        public  void FrmLoad()
        {
            WlgjBLL.Install target = new WlgjBLL.Install();
            #region 创建本地数据库
            // Points the SQLite file path at DB\Belrator.db under the startup folder before any
            // install check.
            PubClass.PubClass.SqliteFileData = Application.StartupPath + "\\DB\\Belrator.db";
            // The install steps run only when GetTableInstall reports false. Each failing step
            // shows a message and returns, which also skips CreateDB and every later step.
            if (target.GetTableInstall() == false)
            {
                if (target.SQLInstallTable(virtualname) == false)
                {
                    MessageBox.Show("创建" + PubClass.PubClass.SystemName + "表结构失败,请重试...");
                    return;
                }
                if (target.SQLTableInstallData(PubClass.PubClass.SqlDbs, PubClass.PubClass.SerVer, PubClass.PubClass.SerEdition, PubClass.PubClass.EditionName, PubClass.PubClass.Virtuallnamee) == false)
                {
                    MessageBox.Show("创建" + PubClass.PubClass.SystemName + "表数据失败,请重试...");
                    return;
                }

                if (target.Initial_Belrator_UserLimit(PubClass.PubClass.EditionName) == false)
                {
                    MessageBox.Show("创建" + PubClass.PubClass.SystemName + "信息失败,请重试...");
                    return;
                }
              
                 if (target.InstallProcedureUpdateSysData(PubClass.PubClass.SerVer, PubClass.PubClass.SerEdition, PubClass.PubClass.EditionName) == false)
                {
                    MessageBox.Show("执行" + PubClass.PubClass.SystemName + "存储过程失败,请重试...");
                    return;
                }

                #region 更新对接版本的表结构
                // The result of this edition table update is not checked.
                target.UpdateDataEdition(PubClass.PubClass.EditionName);
                #endregion

            }
            // Runs whether or not the install block above ran.
            target.CreateDB(PubClass.PubClass.Virtuallnamee);


            // Makes sure the SqlDataBase folder exists before CreateSqlDBAndData runs.
            string sqldbpath = Application.StartupPath + "\\SqlDataBase";
            if (!Directory.Exists(sqldbpath))
            {
                Directory.CreateDirectory(sqldbpath);
            }
            InstallData.CreateSqlDBAndData();
            target.NewCreateDB(PubClass.PubClass.Virtuallnamee);
            target.BelratorSysdataWork(PubClass.PubClass.SqlDbs, PubClass.PubClass.EditionName, PubClass.PubClass.SerVer, PubClass.PubClass.SerEdition,true);

            target.Belrator_PriceType(PubClass.PubClass.EditionName);

            WlgjBLL.Install dall = new WlgjBLL.Install();
            // Fills BelratorTimesTamp only when its value is empty, so an existing stamp is never
            // overwritten. The stored value is today's date in yyyy-MM-dd form, passed through
            // MD5Encrypt.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql("    update Belrator_Sysdata set TypeValues='" + MD5Encrypt(DateTime.Now.ToString("yyyy-MM-dd") , "PLACEHLD") + "' where TypeName='BelratorTimesTamp' and  TypeValues='' ");



            #endregion
        }

        /// <summary>
        /// Despite its name, this encrypts with DES using the .NET default mode and padding (CBC,
        /// PKCS7), taking both Key and IV from the ASCII bytes of sKey. DES needs 8 bytes, so any
        /// other key length makes the assignment throw. The result is uppercase hex, two characters
        /// per byte: a 10-byte date string pads to 16 bytes and gives 32 characters.
        /// </summary>
        public string MD5Encrypt(string CDKEY, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.Default.GetBytes(CDKEY);
            //建立加密对象的密钥和偏移量
            des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            MemoryStream ms = new MemoryStream();
            //加密数据并写转化为字符串
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            System.Text.StringBuilder ret = new System.Text.StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            ret.ToString();
            return ret.ToString();
        }

        #endregion

        #region 下拉列表 绑定帐套数据库
        private void Cbx_Dbs_Click(object sender, EventArgs e)
        {
            // Clearing on every click drops a preset database and resets the selection, so the
            // user must pick again from the fresh list.
            Cbx_Dbs.Items.Clear();
            DbHelperSQLite.connectionString = "Data Source=" + PubClass.PubClass.RunAddress + "\\SystemConfig\\AppDataModel.DB";
            DbHelperSQL.connectionStringtext = DbHelperSQL.BuildConnectionString(PubClass.PubClass.SqlServer, "master", PubClass.PubClass.SqlUser, PubClass.PubClass.SqlPwd);
            DbHelperSQL.connectionStringtextSqlNew = DbHelperSQL.BuildConnectionString(PubClass.PubClass.SqlServer, "RalmevelSystemData", PubClass.PubClass.SqlUser, PubClass.PubClass.SqlPwd);
            DataTable dt = new DataTable();
            string Strtype = "text";
            // The "text" query acts as a connectivity check: zero rows shows a failure message and
            // leaves the list empty.
            dt = dal.sysdatabases(Strtype).Copy();
            if (dt.Rows.Count == 0)
            {
                MessageBox.Show("连接数据库失败！", "系统提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                DataTable Dts = new DataTable();
                Strtype = "new";
                // The "new" query supplies the names, taken from column 0 of each row.
                Dts = dal.sysdatabases(Strtype).Copy();
                int countSum = Dts.Rows.Count;
                for (int i = 0; i < countSum; i++)
                {
                    Cbx_Dbs.Items.Add(Dts.Rows[i][0].ToString().Trim());
                }
            }
        }
        #endregion

        #region  关闭
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {
           

        }
        #endregion

        private void CbxEdiType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // DataSource is cleared first because Items cannot be changed while the combo is
                // bound. With no type selected, the software list stays empty.
                Cbx_SoftWareInfo.DataSource = null;
                Cbx_SoftWareInfo.Items.Clear();
                if (this.CbxEdiType.SelectedIndex < 0)
                {
                    return;
                }
                DataTable dttt = new DataTable();
                // Uses the same filter as Frm_AddZT_Load and replaces AccessEditionTbl, the table
                // the load-time preselection loop reads.
                dttt = new SetIntercalate().GetTypeListData(" sort='" + CbxEdiType.SelectedValue.ToString().Trim() + "' and hide=0 and deleted=0 order by xu  ").Copy();
                AccessEditionTbl = dttt;
                Cbx_SoftWareInfo.DataSource = AccessEditionTbl;
                Cbx_SoftWareInfo.ValueMember = "Edition";
                Cbx_SoftWareInfo.DisplayMember = "FullName";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }
    
    }
}
