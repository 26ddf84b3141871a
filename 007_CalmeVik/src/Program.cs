using System;
using System.Windows.Forms;

namespace CalmeVik
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点:托盘程序 Sevice
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The message loop, and the program, end when the Sevice form closes.
            Application.Run(new Sevice());
        }
    }
}
