using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WlgjBLL;

namespace CalmeVik
{
    /// <summary>
    /// 账套管理:一个虚拟目录下的账套列表(新增、修改、删除账套)
    /// </summary>
    public class Frm_zt : Form
    {
        /// <summary>
        /// The constructor overwrites this. Every SetIntercalate call here is scoped to this
        /// directory name.
        /// </summary>
        public string virtualname = "";
        private IContainer components = null;
        private DataGridView dgv_zt;
        private DataGridViewTextBoxColumn ZTCode;
        private DataGridViewTextBoxColumn ZTname;
        private DataGridViewTextBoxColumn EditionType;
        private DataGridViewTextBoxColumn EditionName;
        private DataGridViewTextBoxColumn ShowEditionName;
        private DataGridViewTextBoxColumn SqlDatatBase;
        private Button btn_add;
        private Button btn_edit;
        private Button btn_del;
        private Button btn_shangbu;
        private Button btn_ok;

        public Frm_zt(string virtualName)
        {
            InitializeComponent();
            virtualname = virtualName;
            this.Text = "账套管理 - " + virtualName;
        }

        private void Frm_zt_Load(object sender, EventArgs e)
        {
            Loads();
        }

        private void Loads()
        {
            // Clear first so a reload does not append duplicates. If the read throws partway, rows
            // added before the failure stay in the grid.
            dgv_zt.Rows.Clear();
            try
            {
                DataTable dt = new SetIntercalate().GetList(virtualname);
                foreach (DataRow row in dt.Rows)
                {
                    // Values must follow the grid's column order. The hidden ZTCode, EditionType
                    // and EditionName columns still hold data that edit and delete read back.
                    dgv_zt.Rows.Add(row["ZTCode"].ToString().Trim(), row["ZTname"].ToString().Trim(), row["EditionType"].ToString().Trim(),
                        row["EditionName"].ToString().Trim(), row["ShowEditionName"].ToString().Trim(), row["SqlDatatBase"].ToString().Trim());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取账套失败！" + ex.Message, "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btn_add_Click(object sender, EventArgs e)
        {
            Frm_AddZT frm = new Frm_AddZT(virtualname);
            // ShowDialog blocks, so the reload runs only after the dialog closes, whether or not
            // anything was saved.
            frm.ShowDialog();
            Loads();
        }

        private void btn_edit_Click(object sender, EventArgs e)
        {
            if (dgv_zt.SelectedRows.Count == 0)
            {
                MessageBox.Show("请选择一个账套！");
                return;
            }
            // MultiSelect is false, so index 0 is the only selected row.
            DataGridViewRow row = dgv_zt.SelectedRows[0];
            // Frm_AddZT takes EditionName before EditionType, the reverse of the grid column
            // order.
            Frm_AddZT frm = new Frm_AddZT(virtualname, row.Cells["ZTCode"].Value.ToString(), row.Cells["ZTname"].Value.ToString(),
                row.Cells["EditionName"].Value.ToString(), row.Cells["EditionType"].Value.ToString(), row.Cells["SqlDatatBase"].Value.ToString());
            frm.ShowDialog();
            Loads();
        }

        private void btn_del_Click(object sender, EventArgs e)
        {
            if (dgv_zt.SelectedRows.Count == 0)
            {
                MessageBox.Show("请选择一个账套！");
                return;
            }
            if (MessageBox.Show("确定删除?", "提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                // Rows are deleted by directory and ZTCode. A false result and an exception both
                // only show a message, and the list is reloaded either way.
                if (!new SetIntercalate().DELZTinfo(virtualname, dgv_zt.SelectedRows[0].Cells["ZTCode"].Value.ToString()))
                {
                    MessageBox.Show("删除账套失败！");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("删除账套失败！" + ex.Message);
            }
            Loads();
        }

        private void btn_shangbu_Click(object sender, EventArgs e)
        {
            // The previous-step window is created before this one closes, then shown on its own.
            Frm_ChageVersion frm = new Frm_ChageVersion();
            Close();
            frm.Show();
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            Close();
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
            this.dgv_zt = new DataGridView();
            this.ZTCode = new DataGridViewTextBoxColumn();
            this.ZTname = new DataGridViewTextBoxColumn();
            this.EditionType = new DataGridViewTextBoxColumn();
            this.EditionName = new DataGridViewTextBoxColumn();
            this.ShowEditionName = new DataGridViewTextBoxColumn();
            this.SqlDatatBase = new DataGridViewTextBoxColumn();
            this.btn_add = new Button();
            this.btn_edit = new Button();
            this.btn_del = new Button();
            this.btn_shangbu = new Button();
            this.btn_ok = new Button();
            ((ISupportInitialize)(this.dgv_zt)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_zt
            // 
            this.dgv_zt.AllowUserToAddRows = false;
            this.dgv_zt.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_zt.BackgroundColor = Color.White;
            this.dgv_zt.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_zt.Columns.AddRange(new DataGridViewColumn[] { this.ZTCode, this.ZTname, this.EditionType, this.EditionName, this.ShowEditionName, this.SqlDatatBase });
            this.dgv_zt.Location = new Point(0, 0);
            this.dgv_zt.MultiSelect = false;
            this.dgv_zt.Name = "dgv_zt";
            this.dgv_zt.ReadOnly = true;
            this.dgv_zt.RowTemplate.Height = 23;
            this.dgv_zt.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_zt.Size = new Size(560, 330);
            this.dgv_zt.TabIndex = 0;
            this.ZTCode.HeaderText = "账套编号";
            this.ZTCode.Name = "ZTCode";
            this.ZTCode.Visible = false;
            this.ZTname.HeaderText = "账套名";
            this.ZTname.Name = "ZTname";
            this.EditionType.HeaderText = "版本类型";
            this.EditionType.Name = "EditionType";
            this.EditionType.Visible = false;
            this.EditionName.HeaderText = "版本";
            this.EditionName.Name = "EditionName";
            this.EditionName.Visible = false;
            this.ShowEditionName.HeaderText = "对接软件";
            this.ShowEditionName.Name = "ShowEditionName";
            this.SqlDatatBase.HeaderText = "数据库";
            this.SqlDatatBase.Name = "SqlDatatBase";
            // 
            // btn_add
            // 
            this.btn_add.Location = new Point(576, 12);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new Size(90, 25);
            this.btn_add.TabIndex = 1;
            this.btn_add.Text = "新增账套";
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.Click += new EventHandler(this.btn_add_Click);
            // 
            // btn_edit
            // 
            this.btn_edit.Location = new Point(576, 48);
            this.btn_edit.Name = "btn_edit";
            this.btn_edit.Size = new Size(90, 25);
            this.btn_edit.TabIndex = 2;
            this.btn_edit.Text = "修改账套";
            this.btn_edit.UseVisualStyleBackColor = true;
            this.btn_edit.Click += new EventHandler(this.btn_edit_Click);
            // 
            // btn_del
            // 
            this.btn_del.Location = new Point(576, 84);
            this.btn_del.Name = "btn_del";
            this.btn_del.Size = new Size(90, 25);
            this.btn_del.TabIndex = 3;
            this.btn_del.Text = "删除账套";
            this.btn_del.UseVisualStyleBackColor = true;
            this.btn_del.Click += new EventHandler(this.btn_del_Click);
            // 
            // btn_shangbu
            // 
            this.btn_shangbu.Location = new Point(400, 345);
            this.btn_shangbu.Name = "btn_shangbu";
            this.btn_shangbu.Size = new Size(90, 25);
            this.btn_shangbu.TabIndex = 4;
            this.btn_shangbu.Text = "上一步";
            this.btn_shangbu.UseVisualStyleBackColor = true;
            this.btn_shangbu.Click += new EventHandler(this.btn_shangbu_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new Point(576, 345);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new Size(90, 25);
            this.btn_ok.TabIndex = 5;
            this.btn_ok.Text = "完成";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new EventHandler(this.btn_ok_Click);
            // 
            // Frm_zt
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(680, 380);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_shangbu);
            this.Controls.Add(this.btn_del);
            this.Controls.Add(this.btn_edit);
            this.Controls.Add(this.btn_add);
            this.Controls.Add(this.dgv_zt);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Frm_zt";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.Frm_zt_Load);
            ((ISupportInitialize)(this.dgv_zt)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
