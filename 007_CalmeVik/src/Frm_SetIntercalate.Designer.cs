namespace CalmeVik
{
    partial class Frm_SetIntercalate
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_SetIntercalate));
            this.tbxpwd = new System.Windows.Forms.TextBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.txtboxsqluser = new System.Windows.Forms.TextBox();
            this.Label2 = new System.Windows.Forms.Label();
            this.tbxser = new System.Windows.Forms.TextBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.btn_down = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbxpwd
            // 
            this.tbxpwd.Location = new System.Drawing.Point(114, 109);
            this.tbxpwd.Name = "tbxpwd";
            this.tbxpwd.PasswordChar = '*';
            this.tbxpwd.Size = new System.Drawing.Size(181, 21);
            this.tbxpwd.TabIndex = 59;
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Location = new System.Drawing.Point(37, 112);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(65, 12);
            this.Label3.TabIndex = 58;
            this.Label3.Text = "SQL密 码：";
            // 
            // txtboxsqluser
            // 
            this.txtboxsqluser.Location = new System.Drawing.Point(114, 68);
            this.txtboxsqluser.Name = "txtboxsqluser";
            this.txtboxsqluser.Size = new System.Drawing.Size(181, 21);
            this.txtboxsqluser.TabIndex = 57;
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Location = new System.Drawing.Point(37, 71);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(71, 12);
            this.Label2.TabIndex = 56;
            this.Label2.Text = "SQL用户名：";
            // 
            // tbxser
            // 
            this.tbxser.Location = new System.Drawing.Point(115, 28);
            this.tbxser.Name = "tbxser";
            this.tbxser.Size = new System.Drawing.Size(181, 21);
            this.tbxser.TabIndex = 54;
            this.tbxser.Text = "127.0.0.1,1433";
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(37, 31);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(83, 12);
            this.Label1.TabIndex = 55;
            this.Label1.Text = "SQL服务器IP：";
            // 
            // btn_down
            // 
            this.btn_down.Location = new System.Drawing.Point(213, 178);
            this.btn_down.Name = "btn_down";
            this.btn_down.Size = new System.Drawing.Size(82, 23);
            this.btn_down.TabIndex = 60;
            this.btn_down.Text = "下一步";
            this.btn_down.UseVisualStyleBackColor = true;
            this.btn_down.Click += new System.EventHandler(this.btn_down_Click);
            // 
            // Frm_SetIntercalate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 239);
            this.Controls.Add(this.btn_down);
            this.Controls.Add(this.tbxpwd);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.txtboxsqluser);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.tbxser);
            this.Controls.Add(this.Label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(350, 277);
            this.MinimumSize = new System.Drawing.Size(350, 277);
            this.Name = "Frm_SetIntercalate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "数据库设置";
            this.Load += new System.EventHandler(this.Frm_SetIntercalate_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.TextBox tbxpwd;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.TextBox txtboxsqluser;
        internal System.Windows.Forms.Label Label2;
        internal System.Windows.Forms.TextBox tbxser;
        internal System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Button btn_down;
    }
}
