/*
 * Lists the virtual directories stored in a local SQLite table and lets the user add one, delete
 * one or move to the next or previous wizard step. Loads rebuilds the grid from IIS_List each time
 * the form opens and after an add or delete, so the grid always mirrors the table rather than
 * being edited in place. Deleting goes through IISManger first, and the table row, the folder's
 * files and the related data are removed only when IIS reports success. Choosing Next registers
 * the selected name through WlgjBLL.Install, stores it in PubClass.Virtuallnamee and hands it to
 * Frm_zt.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Wlgj.DBUtility;
using System.IO;
using System.Data;
using System.Collections;
using LanvaTro;
using System.Xml;
using WltIISManger;
using System.Diagnostics;
using CalmeVik.PubClass;
using WlgjBLL;
using CalmeVik.PubClass.FileHelp;


namespace CalmeVik
{
    public partial class Frm_ChageVersion : Form
    {

        /// <summary>
        /// Holds the string given to the one-argument constructor; it stays empty when the form is
        /// built with the parameterless constructor.
        /// </summary>
        public string show="";
        public Frm_ChageVersion()
        {
            InitializeComponent();
            
        }
        public Frm_ChageVersion(string typee )
        {
            InitializeComponent();
            show = typee;
        }

        /// <summary>
        /// 窗体加载
        /// 读取虚拟目录添加到显示列表里
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm_ChageVersion_Load(object sender, EventArgs e)
        {
            Loads();       
        }
        /// <summary>
        /// Any exception while reading the table is swallowed, so the grid may end up empty with no
        /// message shown.
        /// </summary>
        private void Loads()
        {
            try
            {

                
                    // Points the shared SQLite connection string at DB\IISDB.db under the
                    // application folder before IIS_List is created.
                    PubClass.PubClass.sqlitedb = "Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "DB\\IISDB.db";

                    DataTable dt = new DataTable();
                    // Rows are cleared first so a reload after add or delete does not duplicate
                    // entries.
                    dgv_show.Rows.Clear();
                    IIS_List ii=new IIS_List();

                        dt = ii.GetList("").Tables[0].Copy();




                        int count = dt.Rows.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // Values fill the six grid columns in order: the 1-based position,
                            // Nub, VirtualName, Path, Remark and the table's nub value again. The
                            // last one lands in the hidden xu column, which the delete handler
                            // passes to IIS_List.Delete. For example, the first table row gets 1
                            // in the hidden nub column.
                            dgv_show.Rows.Add(i + 1, dt.Rows[i]["Nub"].ToString().Trim(), dt.Rows[i]["VirtualName"].ToString().Trim(), dt.Rows[i]["Path"].ToString().Trim(), dt.Rows[i]["Remark"].ToString().Trim(), dt.Rows[i]["nub"].ToString().Trim());  
                        }
                        dt.Dispose();
               

            }
            catch (Exception)
            {
                
            }
        }
        private void but_add_Click(object sender, EventArgs e)
        {
            Frm_AddVersion frm = new Frm_AddVersion();
            // ShowDialog blocks until the add dialog closes, so Loads then picks up any directory
            // it added.
            frm.ShowDialog();
            Loads();
        }


        //设置介绍
        private void btn_shangbu_Click(object sender, EventArgs e)
        {
           
            // The wizard's previous step is created, this form is closed, and releasedata is
            // called on the new form only after it is shown.
            Frm_SetIntercalate frm = new Frm_SetIntercalate();
            Close();
            frm.Show();
            frm.releasedata();
        }

        /// <summary>
        /// 选中的虚拟目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_up_Click(object sender, EventArgs e)
        {
            // Only the first selected row is used; with FullRowSelect this is the whole row the
            // user picked.
            if (dgv_show.SelectedRows.Count > 0)
            {

                //注册数据
                
                    string name = dgv_show.SelectedRows[0].Cells["VersionName"].Value.ToString();
                    WlgjBLL.Install bll = new WlgjBLL.Install();

                    // If registration data already exists, the name is inserted only when GetALl
                    // does not find it; if none exists, the name is inserted straight away.
                    if (bll.ifexistsregister())
                    {
                        if (!bll.GetALl(name))
                        {
                            bll.InsertRegister(name);
                        }
                    }
                    else
                    {
                        bll.InsertRegister(name);
                    }
                
                    // The chosen name is kept in shared state as well as passed to Frm_zt, and
                    // this form is closed before the next one is shown.
                    PubClass.PubClass.Virtuallnamee = name;
                    Frm_zt fzt = new Frm_zt(name);
                    Close();
                    fzt.Show();
      
                
                
                
            }
            else 
            {
                MessageBox.Show("请选择一个虚拟目录进行下一步！");
            
            }
     
        }

        //测试
        private void button1_Click(object sender, EventArgs e)
        {

            try
            {
                if (dgv_show.SelectedRows.Count > 0)
                {
                    try
                    {
                        
                        //获取选中的虚拟目录的名称测试里面的webservice看能否连接 如果返回的结果是错的 提示测试失败
                        string name = dgv_show.SelectedRows[0].Cells["VersionName"].Value.ToString().Trim();
                        // A result of "false" comes from GetDate's catch, and an empty string
                        // means the service's root element had no text; both count as failure.
                        string strDate = GetDate("127.0.0.1", name);
                        if (strDate == "false" || strDate == "")
                        {
                            MessageBox.Show("测试失败！");
                        }
                        else
                        {
                            //显示出页面
                            Process.Start("http://127.0.0.1/"+ name);
                            
                           
                        }
                    }
                    catch (Exception ei)
                    {
                        MessageBox.Show(ei.ToString());
                    }

                }
                else 
                {
                    MessageBox.Show("请选择一个虚拟目录进行测试！");
                
                }
            }
            catch
            { }

        }
        
        //获取链接数据库是否成功
       
        public string GetDate(string url, string name)
        {
            try
            {
                string strpath = "http://" + url + "/" + name + "/AndroidWebSevice.asmx";

                
                Hashtable ht = new Hashtable();
                // Calls the service's text method with no parameters and joins the inner text of
                // every child of the response's root element.
                System.Xml.XmlDocument doc = LineWay.QuerySoapWebService(strpath, "text", ht);
                System.Xml.XmlNodeList xnList = doc.DocumentElement.ChildNodes;
                string ddd = string.Empty;
                foreach (System.Xml.XmlNode xn in xnList)
                {
                    ddd += xn.InnerText;
                }
                return ddd;
            }
            catch
            {
                // Any failure, including a null response, is reported with the literal string
                // "false".
                return "false";
            }
        }
        
        private void Frm_ChageVersion_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void dgv_show_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {


            SolidBrush brush = new SolidBrush(dgv_show.RowHeadersDefaultCellStyle.ForeColor);
            // Draws the 1-based row number 20 pixels right and 4 pixels down from the row's
            // top-left corner, using the grid's header colour and cell font.
            e.Graphics.DrawString((e.RowIndex + 1).ToString
                (System.Globalization.CultureInfo.CurrentUICulture), dgv_show.DefaultCellStyle.Font, brush, e.RowBounds.Location.X + 20, e.RowBounds.Location.Y + 4);
        }

        
        //删除选中的虚拟目录
        private void btn_del_Clicks(object sender, EventArgs e)
        {
            // Nothing happens unless the user confirms with Yes.
            if (MessageBox.Show("确定删除?", "提示", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    if (dgv_show.SelectedRows.Count > 0)
                    {
                        try
                        {

                            // The button is disabled while the delete runs and re-enabled on every
                            // failure path and at the end.
                            btn_del.Enabled = false;



                            //删除虚拟目录
                            string name = dgv_show.SelectedRows[0].Cells["VersionName"].Value.ToString().Trim();
                            string path = dgv_show.SelectedRows[0].Cells["VersionType"].Value.ToString().Trim();

                            // The hidden xu value identifies the table row to remove; name and
                            // path are used for IIS and the file system.
                            string nub = dgv_show.SelectedRows[0].Cells["xu"].Value.ToString().Trim();



                            // IIS is handled first, so on any non-success result the table row and
                            // files are kept and the method returns without reloading.
                            returnValue valu = IISManger.deleteVirtualDirectory(name);

                            if (valu == returnValue.执行成功)
                            {
                                MessageBox.Show("虚拟目录" + name + "成功！");

                                //删除虚拟目录列表中数据
                                IIS_List ss = new IIS_List();
                                // After IIS succeeds, the table row is removed first, then the
                                // files under the stored path.
                                ss.Delete(nub);
                                //删除文件夹中的文件
                                FileDirectoryUtility.DeleteFiles(path,true);
                                // Errors from deleting the related data are ignored, so the
                                // directory counts as removed even if this step fails.
                                try
                                {
                                    WlgjBLL.Belrator_zt zt = new WlgjBLL.Belrator_zt();
                                    zt.DelVirtualData(name);
                                }
                                catch
                                { }
                            }
                            else if (valu == returnValue.删除应用程序失败)
                            {
                                MessageBox.Show("删除应用程序失败!请重试.");
                                btn_del.Enabled = true;
                                return;
                            }
                            else if (valu == returnValue.删除应用程序池失败)
                            {
                                MessageBox.Show("删除应用程序池失败!请重试.");
                                btn_del.Enabled = true;

                                return;
                            }
                            else
                            {
                                MessageBox.Show("删除虚拟目录失败!请重试.");
                                btn_del.Enabled = true;
                                return;
                            }

                        }
                        catch (Exception ei)
                        {
                            MessageBox.Show(ei.ToString());
                        }

                    }
                    else
                    {
                        MessageBox.Show("请选择一个删除的虚拟目录！");
                        return;
                    }

                }
                catch
                { }
                // Reached after a successful delete or a caught exception, so the grid is
                // refreshed from the table in both cases.
                Loads();

                btn_del.Enabled = true;
                
            
            }
       }

    }
}
