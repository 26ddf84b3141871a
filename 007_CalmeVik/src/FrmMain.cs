using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalmeVik
{
    /// <summary>
    /// 控制中心:虚拟目录和账套、账套跟踪(托盘菜单里没有的设置入口)
    /// </summary>
    public class FrmMain : Form
    {
        private IContainer components = null;
        private Button btn_version;
        private Button btn_track;

        public FrmMain()
        {
            InitializeComponent();
        }

        private void btn_version_Click(object sender, EventArgs e)
        {
            // Opens a modeless window and keeps no reference, so each click creates another
            // independent instance.
            Frm_AddChageVersion f = new Frm_AddChageVersion();
            f.Show();
        }

        private void btn_track_Click(object sender, EventArgs e)
        {
            // Modeless like the version window; repeated clicks open several track windows side by
            // side.
            Frm_Track f = new Frm_Track();
            f.Show();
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
            this.btn_version = new Button();
            this.btn_track = new Button();
            this.SuspendLayout();
            // 
            // btn_version
            // 
            this.btn_version.Location = new Point(20, 20);
            this.btn_version.Name = "btn_version";
            this.btn_version.Size = new Size(110, 35);
            this.btn_version.TabIndex = 0;
            this.btn_version.Text = "虚拟目录和账套";
            this.btn_version.UseVisualStyleBackColor = true;
            this.btn_version.Click += new EventHandler(this.btn_version_Click);
            // 
            // btn_track
            // 
            this.btn_track.Location = new Point(145, 20);
            this.btn_track.Name = "btn_track";
            this.btn_track.Size = new Size(110, 35);
            this.btn_track.TabIndex = 1;
            this.btn_track.Text = "账套跟踪";
            this.btn_track.UseVisualStyleBackColor = true;
            this.btn_track.Click += new EventHandler(this.btn_track_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(275, 75);
            this.Controls.Add(this.btn_track);
            this.Controls.Add(this.btn_version);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = PubClass.PubClass.SystemName + "控制中心";
            this.ResumeLayout(false);
        }
    }
}
