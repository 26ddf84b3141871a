using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalmeVik
{
    /// <summary>
    /// 控制中心:服务器的设置入口(数据库设置、虚拟目录和账套、软件注册、账套跟踪、系统还原、关于)
    /// </summary>
    public class FrmMain : Form
    {
        private Label lbl_info;

        public FrmMain()
        {
            lbl_info = new Label { Location = new Point(20, 15), Size = new Size(360, 50) };
            Controls.Add(lbl_info);
            AddButton("数据库设置", 0, (s, e) => new Frm_SetIntercalate(PubClass.PubClass.SqlServer, PubClass.PubClass.SqlUser, PubClass.PubClass.SqlPwd, PubClass.PubClass.port).Show());
            AddButton("虚拟目录和账套", 1, (s, e) => new Frm_AddChageVersion().Show());
            AddButton("软件注册", 2, (s, e) => new Frm_Register().Show());
            AddButton("账套跟踪", 3, (s, e) => new Frm_Track().Show());
            AddButton("系统还原", 4, (s, e) => new Frm_SystemRestore().ShowDialog());
            AddButton("关于", 5, (s, e) => new Frm_about().ShowDialog());
            ClientSize = new Size(400, 200);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = PubClass.PubClass.SystemName + "控制中心";
            Load += FrmMain_Load;
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            lbl_info.Text = "服务器：" + PubClass.PubClass.SqlServer + "    对接数据库：" + PubClass.PubClass.SqlDbs + "\r\n" +
                            "版本：" + PubClass.PubClass.SerVer + "[" + PubClass.PubClass.SerEdition + "]";
        }

        private void AddButton(string text, int index, EventHandler click)
        {
            Button button = new Button { Text = text, Location = new Point(20 + index % 3 * 125, 80 + index / 3 * 50), Size = new Size(110, 35) };
            button.Click += (s, e) =>
            {
                try
                {
                    click(s, e);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            };
            Controls.Add(button);
        }
    }
}
