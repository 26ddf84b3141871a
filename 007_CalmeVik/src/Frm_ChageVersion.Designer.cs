namespace CalmeVik
{
    partial class Frm_ChageVersion
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_ChageVersion));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_up = new System.Windows.Forms.Button();
            this.btn_shangbu = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.dgv_show = new System.Windows.Forms.DataGridView();
            this.nub = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VersionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VersionType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VersionNew = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.xu = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btn_del = new System.Windows.Forms.Button();
            this.but_add = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_show)).BeginInit();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btn_up);
            this.panel1.Controls.Add(this.btn_shangbu);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 382);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(900, 70);
            this.panel1.TabIndex = 0;
            // 
            // btn_up
            // 
            this.btn_up.Location = new System.Drawing.Point(792, 25);
            this.btn_up.Name = "btn_up";
            this.btn_up.Size = new System.Drawing.Size(75, 23);
            this.btn_up.TabIndex = 1;
            this.btn_up.Text = "下一步";
            this.btn_up.UseVisualStyleBackColor = true;
            this.btn_up.Click += new System.EventHandler(this.btn_up_Click);
            // 
            // btn_shangbu
            // 
            this.btn_shangbu.Location = new System.Drawing.Point(636, 25);
            this.btn_shangbu.Name = "btn_shangbu";
            this.btn_shangbu.Size = new System.Drawing.Size(75, 23);
            this.btn_shangbu.TabIndex = 0;
            this.btn_shangbu.Text = "上一步";
            this.btn_shangbu.UseVisualStyleBackColor = true;
            this.btn_shangbu.Click += new System.EventHandler(this.btn_shangbu_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(900, 382);
            this.panel2.TabIndex = 1;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.dgv_show);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(767, 382);
            this.panel4.TabIndex = 1;
            // 
            // dgv_show
            // 
            this.dgv_show.AllowUserToAddRows = false;
            this.dgv_show.AllowUserToOrderColumns = true;
            this.dgv_show.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_show.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgv_show.BackgroundColor = System.Drawing.Color.White;
            this.dgv_show.ColumnHeadersHeight = 30;
            this.dgv_show.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nub,
            this.cc,
            this.VersionName,
            this.VersionType,
            this.VersionNew,
            this.xu});
            this.dgv_show.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_show.Location = new System.Drawing.Point(0, 0);
            this.dgv_show.Name = "dgv_show";
            this.dgv_show.ReadOnly = true;
            this.dgv_show.RowHeadersWidth = 40;
            this.dgv_show.RowTemplate.Height = 23;
            this.dgv_show.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_show.Size = new System.Drawing.Size(767, 382);
            this.dgv_show.TabIndex = 2;
            this.dgv_show.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_show_RowPostPaint);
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
            this.cc.FillWeight = 25.17968F;
            this.cc.HeaderText = "序号";
            this.cc.Name = "cc";
            this.cc.ReadOnly = true;
            this.cc.Visible = false;
            // 
            // VersionName
            // 
            this.VersionName.FillWeight = 57.07924F;
            this.VersionName.HeaderText = "虚拟目录名称";
            this.VersionName.Name = "VersionName";
            this.VersionName.ReadOnly = true;
            // 
            // VersionType
            // 
            this.VersionType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.VersionType.FillWeight = 228.9035F;
            this.VersionType.HeaderText = "路径";
            this.VersionType.Name = "VersionType";
            this.VersionType.ReadOnly = true;
            // 
            // VersionNew
            // 
            this.VersionNew.FillWeight = 88.83762F;
            this.VersionNew.HeaderText = "公司名称";
            this.VersionNew.Name = "VersionNew";
            this.VersionNew.ReadOnly = true;
            // 
            // xu
            // 
            this.xu.HeaderText = "xu";
            this.xu.Name = "xu";
            this.xu.ReadOnly = true;
            this.xu.Visible = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btn_del);
            this.panel3.Controls.Add(this.but_add);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(767, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(133, 382);
            this.panel3.TabIndex = 0;
            // 
            // btn_del
            // 
            this.btn_del.Location = new System.Drawing.Point(17, 65);
            this.btn_del.Name = "btn_del";
            this.btn_del.Size = new System.Drawing.Size(104, 23);
            this.btn_del.TabIndex = 4;
            this.btn_del.Text = "删除虚拟目录";
            this.btn_del.UseVisualStyleBackColor = true;
            this.btn_del.Click += new System.EventHandler(this.btn_del_Clicks);
            // 
            // but_add
            // 
            this.but_add.Location = new System.Drawing.Point(16, 12);
            this.but_add.Name = "but_add";
            this.but_add.Size = new System.Drawing.Size(104, 23);
            this.but_add.TabIndex = 3;
            this.but_add.Text = "新增虚拟目录";
            this.but_add.UseVisualStyleBackColor = true;
            this.but_add.Click += new System.EventHandler(this.but_add_Click);
            // 
            // Frm_ChageVersion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 452);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(916, 491);
            this.MinimumSize = new System.Drawing.Size(916, 491);
            this.Name = "Frm_ChageVersion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "虚拟目录";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_ChageVersion_FormClosing);
            this.Load += new System.EventHandler(this.Frm_ChageVersion_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_show)).EndInit();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btn_up;
        private System.Windows.Forms.Button btn_shangbu;
        private System.Windows.Forms.DataGridView dgv_show;
        private System.Windows.Forms.Button btn_del;
        private System.Windows.Forms.Button but_add;
        private System.Windows.Forms.DataGridViewTextBoxColumn nub;
        private System.Windows.Forms.DataGridViewTextBoxColumn cc;
        private System.Windows.Forms.DataGridViewTextBoxColumn VersionName;
        private System.Windows.Forms.DataGridViewTextBoxColumn VersionType;
        private System.Windows.Forms.DataGridViewTextBoxColumn VersionNew;
        private System.Windows.Forms.DataGridViewTextBoxColumn xu;
    }
}
