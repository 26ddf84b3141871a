using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalmeVik
{
    /// <summary>
    /// 关于:系统名称和版本
    /// </summary>
    public class Frm_about : Form
    {
        private IContainer components = null;
        private Label lbl_name;
        private Label lbl_version;
        private Button btn_ok;

        public Frm_about()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Texts are set at Load, not in the designer, so they show the PubClass values as they are
        /// when the form opens.
        /// </summary>
        private void Frm_about_Load(object sender, EventArgs e)
        {
            lbl_name.Text = PubClass.PubClass.SystemName + "服务器";
            // The result reads "版本：" + SerVer + two spaces + SerEdition in parentheses.
            lbl_version.Text = "版本：" + PubClass.PubClass.SerVer + "  (" + PubClass.PubClass.SerEdition + ")";
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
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
            this.lbl_name = new Label();
            this.lbl_version = new Label();
            this.btn_ok = new Button();
            this.SuspendLayout();
            // 
            // lbl_name
            // 
            this.lbl_name.AutoSize = true;
            this.lbl_name.Font = new Font("宋体", 12F);
            this.lbl_name.Location = new Point(30, 25);
            this.lbl_name.Name = "lbl_name";
            this.lbl_name.TabIndex = 0;
            // 
            // lbl_version
            // 
            this.lbl_version.AutoSize = true;
            this.lbl_version.Location = new Point(30, 65);
            this.lbl_version.Name = "lbl_version";
            this.lbl_version.TabIndex = 1;
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new Point(200, 110);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new Size(75, 23);
            this.btn_ok.TabIndex = 2;
            this.btn_ok.Text = "确定";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new EventHandler(this.btn_ok_Click);
            // 
            // Frm_about
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 150);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.lbl_version);
            this.Controls.Add(this.lbl_name);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_about";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "关于";
            this.Load += new EventHandler(this.Frm_about_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
