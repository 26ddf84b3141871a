/*
 * Lists the IIS virtual directories stored in the local SQLite database in a read-only grid and
 * lets the user add one, delete one or pick one. Loads rebuilds the grid from IIS_List in three
 * cases: when the form loads, after the add dialog closes, and after any click in the delete
 * column. A delete first asks IISManger to remove the directory from IIS. Only on the
 * deleteVirtualDirectory result does it also remove the database row and the folder on disk. The
 * 账套管理 button passes the selected name to Frm_zt, both directly and through
 * PubClass.Virtuallnamee, and then closes this form.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CalmeVik.PubClass;
using CalmeVik.PubClass.FileHelp;
using WltIISManger;
namespace CalmeVik
{
    public partial class Frm_AddChageVersion : Form
    {
        public Frm_AddChageVersion()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Holds the argument of the second constructor. It stays empty when the parameterless
        /// constructor is used.
        /// </summary>
        public string show="";
        public Frm_AddChageVersion(string typee)
        {
            InitializeComponent();
            this.show = typee;            
        }

        /// <summary>
        /// Header and selection colours are set in code. EnableHeadersVisualStyles must be false,
        /// or the visual style would override the header BackColor.
        /// </summary>
        private void Frm_AddChageVersion_Load(object sender, EventArgs e)
        {
            this.dgv_show.EnableHeadersVisualStyles = false;
            this.dgv_show.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(255, 189, 219, 239);
            this.dgv_show.ColumnHeadersDefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 189, 219, 239);
            this.dgv_show.RowHeadersDefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 189, 219, 239);
            this.dgv_show.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(255, 189, 219, 239);
            this.dgv_show.RowsDefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 90, 104, 122);
            Loads();
        }

        private void Loads()
        {
            // Any exception is swallowed. The grid is then left empty, or holding only the rows
            // added before the failure.
            try
            {
               // The SQLite connection string is pointed at DB\IISDB.db under the application
               // folder on every load, before IIS_List is queried.
               PubClass.PubClass.sqlitedb = "Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "DB\\IISDB.db";
                DataTable dt = new DataTable();
                // Clearing first keeps repeated loads from appending duplicate rows.
                this.dgv_show.Rows.Clear();
                IIS_List bl = new IIS_List();
                dt = bl.GetList("").Tables[0].Copy();
                int ccount = dt.Rows.Count;
                for (int i = 0; i < ccount; i++)
                {
                    // Cells follow the column order nub, cc, VersionName, VersionType, VersionNew,
                    // del, xu. For example, the third record gets 3 in both the hidden Num column
                    // and the visible 序号 column. The hidden xu column holds the record's nub key,
                    // which deletion passes to IIS_List.Delete.
                    this.dgv_show.Rows.Add(new object[] { i + 1, i + 1, dt.Rows[i]["VirtualName"].ToString().Trim(), 
                         dt.Rows[i]["Path"].ToString().Trim(),dt.Rows[i]["Remark"].ToString().Trim(), "删除", dt.Rows[i]["nub"].ToString().Trim(), });
                }
                dt.Dispose();
            }
            catch (Exception)
            {

            }
            
        }
        private void but_add_Click(object sender, EventArgs e)
        {
            Frm_AddVersion fm = new Frm_AddVersion();
            fm.ShowDialog();
            Loads();
        }

        private void dgv_show_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Index 5 is the del button column. RowIndex -1 is the header row, which is
                // ignored.
                if (e.ColumnIndex == 5 && e.RowIndex >= 0)
                {
                    if (MessageBox.Show("请问确定要删除吗？或者可以在IIS中删除虚拟目录！", "提示您", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.OK)
                    {
                        try
                        {
                            string virtulname = this.dgv_show.Rows[e.RowIndex].Cells["VersionName"].Value.ToString().Trim();
                            string patchhtml = this.dgv_show.Rows[e.RowIndex].Cells["VersionType"].Value.ToString().Trim();
                            string xu = this.dgv_show.Rows[e.RowIndex].Cells["xu"].Value.ToString().Trim();
                            // The IIS removal runs before anything else is touched, so a failed
                            // IIS call leaves the database row and the files in place.
                            returnValue returnV = IISManger.deleteVirtualDirectory(virtulname);
                            MessageBox.Show("删除的虚拟目录序号是" + xu + "，虚拟目录名：" + virtulname + ",实际路径地址是：" + patchhtml + ",虚拟目录删除状态："+returnV);
                            // Only this result counts as success. The other named results each
                            // report which IIS step failed.
                            if (returnV == returnValue.deleteVirtualDirectory)
                            {                               
                                IIS_List wjd = new IIS_List();                              
                                wjd.Delete(xu);
                                // Removes the physical folder recorded in the row's path cell.
                                FileDirectoryUtility.DeleteFiles(patchhtml,true);
                            }
                            else if (returnV == returnValue.deleteApplication)
                            {
                                MessageBox.Show("删除应用程序失败!请重试.");
                            }
                            else if (returnV == returnValue.deleteAppPool)
                            {
                                MessageBox.Show("删除应用程序池失败!请重试.");
                            }
                            else
                            {
                                MessageBox.Show("删除虚拟目录失败!请重试.");
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString());
                        }

                    }
                    // Runs whether the user confirmed or cancelled, so the grid is re-read from
                    // the database after every delete click.
                    Loads();
                }
            }
            catch (Exception)
            {
            }
        }

        private void btn_zt_Click(object sender, EventArgs e)
        {
            // Uses the first selected row. With full-row selection, clicking any cell selects its
            // whole row.
            if (this.dgv_show.SelectedRows.Count > 0)
            {
                string Virtuallname = this.dgv_show.SelectedRows[0].Cells["VersionName"].Value.ToString();
                WlgjBLL.Install bre5 = new WlgjBLL.Install();
                // The name is registered through Install only when ifexistsregister returns false
                // and GetALl does not already find the name.
                if (!bre5.ifexistsregister())
                {
                    if(!bre5.GetALl(Virtuallname))
                    bre5.InsertRegister(Virtuallname);
                }
                 // The name is stored in the shared PubClass field and also passed to Frm_zt. This
                 // form is closed before Frm_zt is shown modelessly.
                 PubClass.PubClass.Virtuallnamee = Virtuallname;
                Frm_zt fm = new Frm_zt(Virtuallname);
                this.Close();
                fm.Show();
                return;
               
            }
            MessageBox.Show("请选择一个虚拟目录设置账套！");
        }

        private void but_exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Frm_AddChageVersion_FormClosing(object sender, FormClosingEventArgs e)
        {
            
        }

       
    }
}
