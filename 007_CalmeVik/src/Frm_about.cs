using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalmeVik
{
    /// <summary>
    /// 关于:系统名称和版本
    /// </summary>
    public class Frm_about : Form
    {
        public Frm_about()
        {
            Label name = new Label { Text = PubClass.PubClass.SystemName + "服务器", Location = new Point(30, 25), AutoSize = true, Font = new Font(Font.FontFamily, 12f) };
            Label version = new Label { Text = "版本：" + PubClass.PubClass.SerVer + "  (" + PubClass.PubClass.SerEdition + ")", Location = new Point(30, 65), AutoSize = true };
            Button ok = new Button { Text = "确定", Location = new Point(200, 110), Size = new Size(75, 25) };
            ok.Click += (s, e) => Close();
            Controls.Add(name);
            Controls.Add(version);
            Controls.Add(ok);
            AcceptButton = ok;
            ClientSize = new Size(300, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "关于";
        }
    }
}
