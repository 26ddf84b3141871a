using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using MyCode;
using CalmeVik.PubClass;

namespace CalmeVik
{
    public class Frm_Track : Form
    {
        private IContainer components;
        private Panel panel1;
        private Button btn_cancel;
        private Button btn_down;
        private Panel panel2;
        private Panel panel4;
        private DataGridView dgv_data;
        private DataGridViewTextBoxColumn virtualName;
        private DataGridViewTextBoxColumn ztid;
        private DataGridViewTextBoxColumn ztname;
        private DataGridViewTextBoxColumn type;
        private DataGridViewTextBoxColumn name;
        private DataGridViewTextBoxColumn showname;
        private DataGridViewTextBoxColumn dbs;
        private DataGridViewCheckBoxColumn isTrack;
        public string path = "";
        // The running tracer and its logon: it goes on pushing and copying after this window closes
        // (btn_down hands it the saved selection through PubClass.DtData), so closing does not stop
        // it, and opening the window again starts no second one for the same logon, which would
        // handle every traced statement once more. A changed logon, or a tracer that ended in an
        // error, starts a new one.
        private static Tracer tracer;
        private static string tracerLogon;

        public Frm_Track()
        {
            InitializeComponent();
        }

        public Frm_Track(string pathurl)
        {
            InitializeComponent();
            path = pathurl;
        }

        private void Frm_Track_Load(object sender, EventArgs e)
        {
            // Reloads the shared table of enabled sets on every open. sqlDtData is not reset
            // first, so each open appends a leading comma plus every database name to whatever the
            // string already holds.
            PubClass.PubClass.DtData = new LanvaTro.Belrator_zt().VirtualZt().Copy();
            for (int i = 0; i < PubClass.PubClass.DtData.Rows.Count; i++)
            {
                PubClass.PubClass.sqlDtData = PubClass.PubClass.sqlDtData  + ","+PubClass.PubClass.DtData.Rows[i]["SqlDatatBase"].ToString();
            }
            SetPedion(PubClass.PubClass.SqlServer, PubClass.PubClass.SqlUser, PubClass.PubClass.SqlPwd);
            GetAll();
        }

        public void SetPedion(string sqlserver, string username, string pwd)
        {
            // The tracer targets the given sqlserver, and the user name and password are applied
            // with SQL authentication.
            string logon = sqlserver + "\n" + username + "\n" + pwd;
            if (tracer != null && tracerLogon == logon)
            {
                return;
            }
            Tracer started = tracer = new Tracer(sqlserver);
            tracerLogon = logon;
            tracer.UsesIntegratedSecurity = false;
            tracer.UserName = username;
            tracer.Password = pwd;
            tracer.UsesNTUserName = false;
            tracer.UsesBatch = false;

            // The handlers are static members of PegionDatacs.
            tracer.TraceUpdated += PegionDatacs.theTracer_TraceUpdated;
            tracer.BackgroundError += PegionDatacs.theTracer_BackgroundError;
            tracer.BackgroundError += delegate { if (tracer == started) tracer = null; };

            tracer.Start();
        }

        public void GetAll()
        {
            WlgjBLL.Belrator_zt fTSZTAnalysis = new WlgjBLL.Belrator_zt();
            DataTable dataSource = fTSZTAnalysis.GetYunVirtual();
            DataTable source = fTSZTAnalysis.VirtualZt();
            dgv_data.Rows.Clear();
            if (dataSource.Rows.Count > 0)
            {
                for (int i = 0; i < dataSource.Rows.Count; i++)
                {
                    dgv_data.Rows.Add(
                        dataSource.Rows[i]["Virtual"].ToString(),
                        dataSource.Rows[i]["ZTCode"].ToString(),
                        dataSource.Rows[i]["ZTname"].ToString(),
                        dataSource.Rows[i]["EditionType"].ToString(),
                        dataSource.Rows[i]["EditionName"].ToString(),
                        dataSource.Rows[i]["ShowEditionName"].ToString(),
                        dataSource.Rows[i]["SqlDatatBase"].ToString()
                    );

                    if (source.Rows.Count > 0)
                    {
                        for (int j = 0; j < source.Rows.Count; j++)
                        {
                            if (source.Rows[j]["SqlDatatBase"].ToString() == dataSource.Rows[i]["SqlDatatBase"].ToString())
                            {
                                // Indexing by i works only because the grid is cleared first and
                                // gets exactly one row per source row, so grid row i matches
                                // dataSource row i.
                                dgv_data.Rows[i].Cells["isTrack"].Value = true;
                            }
                        }
                    }
                }
            }
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btn_down_Click(object sender, EventArgs e)
        {
            WlgjBLL.Belrator_zt fTSZTAnalysis = new WlgjBLL.Belrator_zt();
            int num = 0;
            fTSZTAnalysis.DeleteVirtualTable();
            try
            {
                for (int i = 0; i < dgv_data.Rows.Count; i++)
                {
                    // EditedFormattedValue is read so that a checkbox still in edit mode counts as
                    // ticked. An untouched cell formats as false.
                    if ((bool)dgv_data.Rows[i].Cells["isTrack"].EditedFormattedValue)
                    {
                        num++;
                        fTSZTAnalysis.CreateVirtualTable(
                            dgv_data.Rows[i].Cells["dbs"].Value.ToString(),
                            dgv_data.Rows[i].Cells["ztname"].Value.ToString(),
                            dgv_data.Rows[i].Cells["name"].Value.ToString()
                        );
                    }
                }
            }
            catch { }
            // With nothing ticked, every enabled set is removed. Stored rows were already cleared
            // before the ticked sets were created again.
            if (num == 0)
            {
                fTSZTAnalysis.DeleteVirtualTable();
            }
            MessageBox.Show("保存成功！");
            LanvaTro.Belrator_zt fTSZTAnalysis2 = new LanvaTro.Belrator_zt();
            PubClass.PubClass.DtData = new DataTable();
            // Refreshes the shared table so other code sees the saved selection without reopening
            // the window.
            PubClass.PubClass.DtData = fTSZTAnalysis2.VirtualZt().Copy();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Frm_Track));
            this.panel1 = new Panel();
            this.btn_cancel = new Button();
            this.btn_down = new Button();
            this.panel2 = new Panel();
            this.panel4 = new Panel();
            this.dgv_data = new DataGridView();
            this.virtualName = new DataGridViewTextBoxColumn();
            this.ztid = new DataGridViewTextBoxColumn();
            this.ztname = new DataGridViewTextBoxColumn();
            this.type = new DataGridViewTextBoxColumn();
            this.name = new DataGridViewTextBoxColumn();
            this.showname = new DataGridViewTextBoxColumn();
            this.dbs = new DataGridViewTextBoxColumn();
            this.isTrack = new DataGridViewCheckBoxColumn();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            ((ISupportInitialize)(this.dgv_data)).BeginInit();
            base.SuspendLayout();
            this.panel1.Controls.Add(this.btn_cancel);
            this.panel1.Controls.Add(this.btn_down);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 0x13d);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x28c, 0x2f);
            this.panel1.TabIndex = 0;
            this.btn_cancel.Location = new Point(0x157, 12);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new Size(0x4b, 0x17);
            this.btn_cancel.TabIndex = 4;
            this.btn_cancel.Text = "取 消";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
            this.btn_down.Location = new Point(0xe3, 12);
            this.btn_down.Name = "btn_down";
            this.btn_down.Size = new Size(0x52, 0x17);
            this.btn_down.TabIndex = 3;
            this.btn_down.Text = "保存";
            this.btn_down.UseVisualStyleBackColor = true;
            this.btn_down.Click += new EventHandler(this.btn_down_Click);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0x28c, 0x13d);
            this.panel2.TabIndex = 1;
            this.panel4.Controls.Add(this.dgv_data);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(0x28c, 0x13d);
            this.panel4.TabIndex = 0;
            this.dgv_data.AllowUserToAddRows = false;
            this.dgv_data.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_data.BackgroundColor = Color.White;
            this.dgv_data.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_data.Columns.AddRange(new DataGridViewColumn[] { this.virtualName, this.ztid, this.ztname, this.type, this.name, this.showname, this.dbs, this.isTrack });
            this.dgv_data.Dock = DockStyle.Fill;
            this.dgv_data.Location = new Point(0, 0);
            this.dgv_data.Name = "dgv_data";
            this.dgv_data.RowTemplate.Height = 0x17;
            this.dgv_data.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_data.Size = new Size(0x28c, 0x13d);
            this.dgv_data.TabIndex = 1;
            this.virtualName.HeaderText = "虚拟目录";
            this.virtualName.Name = "virtualName";
            this.virtualName.Visible = false;
            this.ztid.HeaderText = "账套编号";
            this.ztid.Name = "ztid";
            this.ztid.ReadOnly = true;
            this.ztid.Visible = false;
            this.ztname.FillWeight = 53.09911f;
            this.ztname.HeaderText = "账套名";
            this.ztname.Name = "ztname";
            this.ztname.ReadOnly = true;
            this.type.HeaderText = "type";
            this.type.Name = "type";
            this.type.Visible = false;
            this.name.HeaderText = "版本";
            this.name.Name = "name";
            this.name.ReadOnly = true;
            this.name.Visible = false;
            this.showname.FillWeight = 149.2386f;
            this.showname.HeaderText = "版本名";
            this.showname.Name = "showname";
            this.showname.ReadOnly = true;
            this.dbs.FillWeight = 97.66231f;
            this.dbs.HeaderText = "数据库";
            this.dbs.Name = "dbs";
            this.dbs.ReadOnly = true;
            this.isTrack.HeaderText = "启用自动基本信息授权";
            this.isTrack.Name = "isTrack";
            this.isTrack.Resizable = DataGridViewTriState.True;
            this.isTrack.SortMode = DataGridViewColumnSortMode.Automatic;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x28c, 0x16c);
            base.Controls.Add(this.panel2);
            base.Controls.Add(this.panel1);
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.Name = "Frm_Track";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "账套管理";
            base.Load += new EventHandler(this.Frm_Track_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((ISupportInitialize)(this.dgv_data)).EndInit();
            base.ResumeLayout(false);
        }
    }
}
