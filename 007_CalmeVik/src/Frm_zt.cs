using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WlgjBLL;

namespace CalmeVik
{
    /// <summary>
    /// 账套管理:一个虚拟目录下的账套列表(新增、修改、删除账套)
    /// </summary>
    public class Frm_zt : Form
    {
        public string virtualname = "";

        public Frm_zt(string virtualName)
        {
            InitializeComponent();
            virtualname = virtualName;
            this.Text = "账套管理 - " + virtualName;
        }

        private void Frm_zt_Load(object sender, EventArgs e)
        {
            Loads();
        }

        private void Loads()
        {
            dgv_zt.Rows.Clear();
            try
            {
                DataTable dt = new SetIntercalate().GetList(virtualname);
                foreach (DataRow row in dt.Rows)
                {
                    dgv_zt.Rows.Add(row["ZTCode"].ToString().Trim(), row["ZTname"].ToString().Trim(), row["EditionType"].ToString().Trim(),
                        row["EditionName"].ToString().Trim(), row["ShowEditionName"].ToString().Trim(), row["SqlDatatBase"].ToString().Trim());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取账套失败！" + ex.Message, "提示！", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btn_add_Click(object sender, EventArgs e)
        {
            Frm_AddZT frm = new Frm_AddZT(virtualname);
            frm.ShowDialog();
            Loads();
        }

        private void btn_edit_Click(object sender, EventArgs e)
        {
            if (dgv_zt.SelectedRows.Count == 0)
            {
                MessageBox.Show("请选择一个账套！");
                return;
            }
            DataGridViewRow row = dgv_zt.SelectedRows[0];
            Frm_AddZT frm = new Frm_AddZT(virtualname, row.Cells["ZTCode"].Value.ToString(), row.Cells["ZTname"].Value.ToString(),
                row.Cells["EditionName"].Value.ToString(), row.Cells["EditionType"].Value.ToString(), row.Cells["SqlDatatBase"].Value.ToString());
            frm.ShowDialog();
            Loads();
        }

        private void btn_del_Click(object sender, EventArgs e)
        {
            if (dgv_zt.SelectedRows.Count == 0)
            {
                MessageBox.Show("请选择一个账套！");
                return;
            }
            if (MessageBox.Show("确定删除?", "提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                if (!new SetIntercalate().DELZTinfo(virtualname, dgv_zt.SelectedRows[0].Cells["ZTCode"].Value.ToString()))
                {
                    MessageBox.Show("删除账套失败！");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("删除账套失败！" + ex.Message);
            }
            Loads();
        }

        private void btn_shangbu_Click(object sender, EventArgs e)
        {
            Frm_ChageVersion frm = new Frm_ChageVersion();
            Close();
            frm.Show();
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            Close();
        }

        private DataGridView dgv_zt;

        private void InitializeComponent()
        {
            this.dgv_zt = new DataGridView();
            this.dgv_zt.AllowUserToAddRows = false;
            this.dgv_zt.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_zt.BackgroundColor = Color.White;
            this.dgv_zt.Location = new Point(0, 0);
            this.dgv_zt.MultiSelect = false;
            this.dgv_zt.ReadOnly = true;
            this.dgv_zt.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_zt.Size = new Size(560, 330);
            string[,] columns = { { "ZTCode", "账套编号" }, { "ZTname", "账套名" }, { "EditionType", "版本类型" }, { "EditionName", "版本" }, { "ShowEditionName", "对接软件" }, { "SqlDatatBase", "数据库" } };
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                this.dgv_zt.Columns.Add(columns[i, 0], columns[i, 1]);
            }
            this.dgv_zt.Columns["ZTCode"].Visible = false;
            this.dgv_zt.Columns["EditionType"].Visible = false;
            this.dgv_zt.Columns["EditionName"].Visible = false;
            this.Controls.Add(this.dgv_zt);
            AddButton("新增账套", new Point(576, 12), btn_add_Click);
            AddButton("修改账套", new Point(576, 48), btn_edit_Click);
            AddButton("删除账套", new Point(576, 84), btn_del_Click);
            AddButton("上一步", new Point(400, 345), btn_shangbu_Click);
            AddButton("完成", new Point(576, 345), btn_ok_Click);
            this.ClientSize = new Size(680, 380);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Frm_zt";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.Frm_zt_Load);
        }

        private void AddButton(string text, Point location, EventHandler click)
        {
            Button button = new Button { Text = text, Location = location, Size = new Size(90, 25), UseVisualStyleBackColor = true };
            button.Click += click;
            this.Controls.Add(button);
        }
    }
}
