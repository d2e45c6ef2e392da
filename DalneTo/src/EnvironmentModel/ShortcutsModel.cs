/*
 * Checks on a background thread whether the desktop shortcut named FormInfo.ShortcutsName points
 * at this program, and can create that shortcut again. Asyn does nothing unless the configuration
 * enables the check. Otherwise it starts a thread that reports GetShortcuts' result through
 * RaiseAsynCompleted. The inherited Exception property carries the error alongside that result.
 * SetShortcuts runs on the caller's thread, replaces the .lnk and reports success or failure
 * through ChangeShortcuts.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Model;

namespace DalneTo.EnvironmentModel
{
    /// <summary>
    /// 快捷方式设置
    /// </summary>
    [ComVisible(true)]
    public class ShortcutsModel : TyExcute<bool>
    {
        public override void Asyn()
        {
            if (!GlobalModel.Instance.Config.IsCheckShorcuts)
            {
                return;
            }
            Thread = new Thread(inner);
            Thread.Start();
        }

        private void inner()
        {
            // GetShortcuts() is evaluated before Exception in this argument list, so the event
            // carries the error that this same check just set or cleared.
            RaiseAsynCompleted(new TyEventArgs<bool>(GetShortcuts(), Exception));
        }

        /// <summary>
        /// 检查桌面快捷方式
        /// </summary>
        /// <returns>快捷方式不指向本程序时返回true，否则返回false</returns>
        private bool GetShortcuts()
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                FileInfo[] files = dir.GetFiles();
                //桌面上没有同名文件时，检查快捷方式的指向
                if (!files.Any(fileInfo => fileInfo.Name == FormInfo.ShortcutsName))
                {
                    string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    //执行路径
                    IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)new IWshRuntimeLibrary.WshShell().CreateShortcut(desktop + "\\" + FormInfo.ShortcutsName + ".lnk");
                    // CreateShortcut loads an existing .lnk. If none exists, TargetPath is empty,
                    // so a missing shortcut also falls through and returns true. The compare is an
                    // exact string match, so a path differing only in letter case counts as a
                    // different target.
                    if (shortcut.TargetPath == MainInitModel.Instance.CurrentPath)
                    {
                        Exception = null;
                        return false;
                    }
                    Exception = new Exception("快捷方式已存在，但是指向的不是本程序！");
                    LogModel.Instance.WriteLog(LogType.Info, Exception);
                    return true;
                }
                Exception = null;
                return false;
            }
            catch (Exception ex)
            {
                // A failure during the check reports false, meaning no problem, and only the
                // Exception property shows that it failed.
                Exception = ex;
                return false;
            }
        }

        public event EventHandler<TyEventArgs<bool>> ChangeShortcuts;
        protected virtual void OnChangeShortcuts(TyEventArgs<bool> e)
        {
            var handler = ChangeShortcuts;
            if (handler != null) handler(this, e);
        }
        /// <summary>
        /// path should be the full path of the executable. Its parent folder becomes the working
        /// directory, and ",0" takes the first icon inside that file.
        /// </summary>
        public void SetShortcuts(string path)
        {
            try
            {
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                //创建程序执行的快捷方式  
                IWshRuntimeLibrary.WshShell WshShell = new IWshRuntimeLibrary.WshShell();
                string file = desktop + "\\" + FormInfo.ShortcutsName + ".lnk";
                //删除已有的快捷方式  
                if (File.Exists(file))
                {
                    // Deleting first means no property of an old link is carried into the new one,
                    // since CreateShortcut would otherwise load it.
                    File.Delete(file);
                }
                //创建快捷方式对象
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)WshShell.CreateShortcut(desktop + "\\" + FormInfo.ShortcutsName + ".lnk");
                //快捷方式指向的目标路径 
                shortcut.TargetPath = path;
                //程序运行时的参数 
                shortcut.Arguments = "";
                DirectoryInfo parent = Directory.GetParent(path);
                //描述 
                shortcut.Description = "示例工作室出品 版本号：" + FormInfo.FormVersion + "(" + FormInfo.LittleVersion + ")";
                //快捷方式所在的目录 
                shortcut.WorkingDirectory = parent.ToString();
                //快捷方式的图标 
                shortcut.IconLocation = path + ",0";
                //快捷方式的窗口状态，1（默认值）, 3(最大化)，7（最小化）
                shortcut.WindowStyle = 1;
                shortcut.Save();
                Exception = null;
                OnChangeShortcuts(new TyEventArgs<bool>(true, null));
            }
            catch (Exception ex)
            {
                Exception = ex;
                // Listeners get true with no error, or false with the caught exception, and this
                // runs on whatever thread called SetShortcuts.
                OnChangeShortcuts(new TyEventArgs<bool>(false, Exception));
            }
        }
        public override void Dispose()
        {
            // Thread is set only when Asyn passed the configuration check, so it stays null when
            // checking is off.
            if (Thread != null)
            {
                Thread.Abort();
            }
            base.Dispose();
        }

    }
}
