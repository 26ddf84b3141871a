using System;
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

        private CheckBox chk_all;

        public Frm_SystemRestore()
        {
            Label info = new Label { Text = "还原" + PubClass.PubClass.SystemName + "系统的账套数据。", Location = new Point(20, 20), AutoSize = true };
            chk_all = new CheckBox { Text = "还原全部数据", Location = new Point(20, 55), AutoSize = true };
            Button ok = new Button { Text = "还原", Location = new Point(120, 100), Size = new Size(75, 25) };
            Button cancel = new Button { Text = "取消", Location = new Point(210, 100), Size = new Size(75, 25) };
            ok.Click += btn_ok_Click;
            cancel.Click += (s, e) => Close();
            Controls.Add(info);
            Controls.Add(chk_all);
            Controls.Add(ok);
            Controls.Add(cancel);
            ClientSize = new Size(300, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "系统还原";
            Load += (s, e) => chk_all.Checked = Isdestroy;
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
                IsOK = bll.wlgjSystemRestore() && bll.WlgjSystemRestore(chk_all.Checked);
            }
            catch (Exception ex)
            {
                IsOK = false;
                MessageBox.Show("还原失败！" + ex.Message);
                return;
            }
            MessageBox.Show(IsOK ? "还原成功！" : "还原失败！");
            if (IsOK)
            {
                Close();
            }
        }
    }
}
