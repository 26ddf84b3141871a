namespace CalmeVik
{
    partial class Frm_AddChageVersion
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_AddChageVersion));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_zt = new System.Windows.Forms.Button();
            this.but_add = new System.Windows.Forms.Button();
            this.dgv_show = new System.Windows.Forms.DataGridView();
            this.nub = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VersionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VersionType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VersionNew = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.del = new System.Windows.Forms.DataGridViewButtonColumn();
            this.xu = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_show)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btn_zt);
            this.panel1.Controls.Add(this.but_add);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 375);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(994, 61);
            this.panel1.TabIndex = 0;
            // 
            // btn_zt
            // 
            this.btn_zt.Location = new System.Drawing.Point(524, 19);
            this.btn_zt.Name = "btn_zt";
            this.btn_zt.Size = new System.Drawing.Size(89, 23);
            this.btn_zt.TabIndex = 4;
            this.btn_zt.Text = "账套管理";
            this.btn_zt.UseVisualStyleBackColor = true;
            this.btn_zt.Click += new System.EventHandler(this.btn_zt_Click);
            // 
            // but_add
            // 
            this.but_add.Location = new System.Drawing.Point(253, 19);
            this.but_add.Name = "but_add";
            this.but_add.Size = new System.Drawing.Size(104, 23);
            this.but_add.TabIndex = 2;
            this.but_add.Text = "新增虚拟目录";
            this.but_add.UseVisualStyleBackColor = true;
            this.but_add.Click += new System.EventHandler(this.but_add_Click);
            // 
            // dgv_show
            // 
            this.dgv_show.AllowUserToAddRows = false;
            this.dgv_show.AllowUserToOrderColumns = true;
            this.dgv_show.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv_show.BackgroundColor = System.Drawing.Color.White;
            this.dgv_show.ColumnHeadersHeight = 30;
            this.dgv_show.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nub,
            this.cc,
            this.VersionName,
            this.VersionType,
            this.VersionNew,
            this.del,
            this.xu});
            this.dgv_show.Location = new System.Drawing.Point(25, -3);
            this.dgv_show.Name = "dgv_show";
            this.dgv_show.ReadOnly = true;
            this.dgv_show.RowHeadersWidth = 40;
            this.dgv_show.RowTemplate.Height = 23;
            this.dgv_show.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_show.Size = new System.Drawing.Size(546, 375);
            this.dgv_show.TabIndex = 1;
            this.dgv_show.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_show_CellMouseClick);
            // 
            // nub
            // 
            this.nub.HeaderText = "Num";
            this.nub.Name = "nub";
            this.nub.ReadOnly = true;
            this.nub.Visible = false;
            // 
            // cc
            // 
            this.cc.HeaderText = "序号";
            this.cc.Name = "cc";
            this.cc.ReadOnly = true;
            // 
            // VersionName
            // 
            this.VersionName.HeaderText = "虚拟目录名称";
            this.VersionName.Name = "VersionName";
            this.VersionName.ReadOnly = true;
            this.VersionName.Width = 120;
            // 
            // VersionType
            // 
            this.VersionType.HeaderText = "路径";
            this.VersionType.Name = "VersionType";
            this.VersionType.ReadOnly = true;
            this.VersionType.Width = 500;
            // 
            // VersionNew
            // 
            this.VersionNew.HeaderText = "说明";
            this.VersionNew.Name = "VersionNew";
            this.VersionNew.ReadOnly = true;
            this.VersionNew.Width = 150;
            // 
            // del
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = "删除";
            this.del.DefaultCellStyle = dataGridViewCellStyle1;
            this.del.HeaderText = "删除";
            this.del.Name = "del";
            this.del.ReadOnly = true;
            this.del.Width = 80;
            // 
            // xu
            // 
            this.xu.HeaderText = "xu";
            this.xu.Name = "xu";
            this.xu.ReadOnly = true;
            this.xu.Visible = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dgv_show);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(994, 375);
            this.panel2.TabIndex = 1;
            // 
            // Frm_AddChageVersion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(994, 436);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Frm_AddChageVersion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "虚拟目录";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_AddChageVersion_FormClosing);
            this.Load += new System.EventHandler(this.Frm_AddChageVersion_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_show)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_zt;
        private System.Windows.Forms.Button but_add;
        private System.Windows.Forms.DataGridView dgv_show;
        private System.Windows.Forms.DataGridViewTextBoxColumn nub;
        private System.Windows.Forms.DataGridViewTextBoxColumn cc;
        private System.Windows.Forms.DataGridViewTextBoxColumn VersionName;
        private System.Windows.Forms.DataGridViewTextBoxColumn VersionType;
        private System.Windows.Forms.DataGridViewTextBoxColumn VersionNew;
        private System.Windows.Forms.DataGridViewButtonColumn del;
        private System.Windows.Forms.DataGridViewTextBoxColumn xu;
        private System.Windows.Forms.Panel panel2;
    }
}
