using System.Windows.Forms;
using DalneTo.EnvironmentModel;
using DalneTo.View;

namespace CalnoBex.Forms
{
    /// <summary>
    /// 主窗体：群组选择，全局快捷键（HotKeyModel 注册的 F3/F4/F5 以 WM_HOTKEY 到达）
    /// </summary>
    public partial class MainForm
    {
        partial void OpenGroupList()
        {
            new GroupListForm().ShowDialog(this);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == APIOpration.WM_HOTKEY)
            {
                //lParam 高位为虚拟键码
                var key = (Keys)(((long)m.LParam >> 16) & 0xFFFF);
                OnUICommand(MainFormEnum.ShortKey, key, new KeyEventArgs(key));
            }
            base.WndProc(ref m);
        }
    }
}
