using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WlgjBLL;

namespace CalmeVik
{
    /// <summary>
    /// 系统还原:装入还原存储过程(SqlProcedure\PR_BelratorRestore.DB)并执行;Isdestroy 时默认还原全部账套数据
    /// </summary>
    public class Frm_SystemRestore : Form
    {
        /// <summary>
        /// 还原全部数据(默认勾选)
        /// </summary>
        public bool Isdestroy = false;
        /// <summary>
        /// 还原成功
        /// </summary>
        public bool IsOK = false;

        private IContainer components = null;
        private Label lbl_info;
        private CheckBox chk_all;
        private Button btn_ok;
        private Button btn_cancel;

        public Frm_SystemRestore()
        {
            InitializeComponent();
        }

        private void Frm_SystemRestore_Load(object sender, EventArgs e)
        {
            lbl_info.Text = "还原" + PubClass.PubClass.SystemName + "系统的账套数据。";
            // Load copies Isdestroy into the checkbox, so callers must set Isdestroy before the
            // form is shown. Later changes do not reach the checkbox.
            chk_all.Checked = Isdestroy;
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定要还原吗？", PubClass.PubClass.SystemName + "提示您", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            try
            {
                Belrator_SystemRestore bll = new Belrator_SystemRestore();
                // The && short-circuits: WlgjSystemRestore runs only when wlgjSystemRestore
                // returns true. IsOK is true only if both succeed.
                IsOK = bll.wlgjSystemRestore() && bll.WlgjSystemRestore(chk_all.Checked);
            }
            catch (Exception ex)
            {
                IsOK = false;
                MessageBox.Show("还原失败！" + ex.Message);
                // On an exception the form stays open with IsOK false, so the user can retry or
                // cancel.
                return;
            }
            MessageBox.Show(IsOK ? "还原成功！" : "还原失败！");
            // Only a successful restore closes the form. A false result leaves it open.
            if (IsOK)
            {
                this.Close();
            }
        }

        private void btn_cancel_Click(object sender, EventArgs e)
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
            this.lbl_info = new Label();
            this.chk_all = new CheckBox();
            this.btn_ok = new Button();
            this.btn_cancel = new Button();
            this.SuspendLayout();
            // 
            // lbl_info
            // 
            this.lbl_info.AutoSize = true;
            this.lbl_info.Location = new Point(20, 20);
            this.lbl_info.Name = "lbl_info";
            this.lbl_info.TabIndex = 0;
            // 
            // chk_all
            // 
            this.chk_all.AutoSize = true;
            this.chk_all.Location = new Point(20, 55);
            this.chk_all.Name = "chk_all";
            this.chk_all.TabIndex = 1;
            this.chk_all.Text = "还原全部数据";
            this.chk_all.UseVisualStyleBackColor = true;
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new Point(120, 100);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new Size(75, 23);
            this.btn_ok.TabIndex = 2;
            this.btn_ok.Text = "还原";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new Point(210, 100);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new Size(75, 23);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = "取消";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
            // 
            // Frm_SystemRestore
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 140);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.chk_all);
            this.Controls.Add(this.lbl_info);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_SystemRestore";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "系统还原";
            this.Load += new EventHandler(this.Frm_SystemRestore_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
