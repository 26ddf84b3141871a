namespace CalmeVik
{
    partial class Frm_AddVersion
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_AddVersion));
            this.txb_patch = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txb_virtualname = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.but_exit = new System.Windows.Forms.Button();
            this.but_save = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txb_Remark = new System.Windows.Forms.TextBox();
            this.txb_serip = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txb_patch
            // 
            this.txb_patch.Enabled = false;
            this.txb_patch.Location = new System.Drawing.Point(107, 87);
            this.txb_patch.Multiline = true;
            this.txb_patch.Name = "txb_patch";
            this.txb_patch.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txb_patch.Size = new System.Drawing.Size(356, 38);
            this.txb_patch.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(29, 90);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "物理路径:";
            // 
            // txb_virtualname
            // 
            this.txb_virtualname.Location = new System.Drawing.Point(336, 46);
            this.txb_virtualname.Name = "txb_virtualname";
            this.txb_virtualname.Size = new System.Drawing.Size(127, 21);
            this.txb_virtualname.TabIndex = 10;
            this.txb_virtualname.TextChanged += new System.EventHandler(this.txb_virtualname_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(265, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 9;
            this.label3.Text = "虚拟目录名：";
            // 
            // but_exit
            // 
            this.but_exit.Location = new System.Drawing.Point(388, 285);
            this.but_exit.Name = "but_exit";
            this.but_exit.Size = new System.Drawing.Size(75, 23);
            this.but_exit.TabIndex = 8;
            this.but_exit.Text = "退出";
            this.but_exit.UseVisualStyleBackColor = true;
            this.but_exit.Click += new System.EventHandler(this.but_exit_Click);
            // 
            // but_save
            // 
            this.but_save.Location = new System.Drawing.Point(267, 285);
            this.but_save.Name = "but_save";
            this.but_save.Size = new System.Drawing.Size(75, 23);
            this.but_save.TabIndex = 7;
            this.but_save.Text = "保存";
            this.but_save.UseVisualStyleBackColor = true;
            this.but_save.Click += new System.EventHandler(this.but_save_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txb_patch);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txb_virtualname);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.but_exit);
            this.groupBox1.Controls.Add(this.but_save);
            this.groupBox1.Controls.Add(this.txb_Remark);
            this.groupBox1.Controls.Add(this.txb_serip);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.MaximumSize = new System.Drawing.Size(494, 384);
            this.groupBox1.MinimumSize = new System.Drawing.Size(494, 384);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(494, 384);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "编辑";
            // 
            // txb_Remark
            // 
            this.txb_Remark.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txb_Remark.Location = new System.Drawing.Point(107, 145);
            this.txb_Remark.Multiline = true;
            this.txb_Remark.Name = "txb_Remark";
            this.txb_Remark.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txb_Remark.Size = new System.Drawing.Size(356, 60);
            this.txb_Remark.TabIndex = 6;
            // 
            // txb_serip
            // 
            this.txb_serip.Enabled = false;
            this.txb_serip.Location = new System.Drawing.Point(107, 46);
            this.txb_serip.Name = "txb_serip";
            this.txb_serip.ReadOnly = true;
            this.txb_serip.Size = new System.Drawing.Size(127, 21);
            this.txb_serip.TabIndex = 5;
            this.txb_serip.Text = "127.0.0.1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(29, 145);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "公司名称:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "服务器地址:";
            // 
            // Frm_AddVersion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 382);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Frm_AddVersion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "新增虚拟目录";
            this.Load += new System.EventHandler(this.Frm_AddVersion_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TextBox txb_patch;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txb_virtualname;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button but_exit;
        private System.Windows.Forms.Button but_save;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txb_Remark;
        private System.Windows.Forms.TextBox txb_serip;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
