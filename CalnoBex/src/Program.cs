/*
 * Sets up Windows Forms rendering, stores the running executable's path in the shared
 * MainInitModel instance, then runs MainForm as the main window until it closes.
 */
using System;
using System.Windows.Forms;
using CalnoBex.Forms;
using DalneTo.Model;

namespace CalnoBex
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            //桌面快捷方式指向的程序
            MainInitModel.Instance.CurrentPath = Application.ExecutablePath;
            Application.Run(new MainForm());
        }
    }
}
