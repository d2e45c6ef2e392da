/*
 * Runs a delegate on the control's UI thread: UIThread waits for it through Invoke, UIBeginThread
 * queues it through BeginInvoke and returns at once, and on that thread already both run it
 * directly.
 */
using System.Windows.Forms;

namespace DalneTo.Model
{
    /// <summary>
    /// 在控件的界面线程上执行
    /// </summary>
    public static class ControlExtension
    {
        public static void UIThread(this Control control, MethodInvoker code)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(code);
                return;
            }
            code.Invoke();
        }

        public static void UIBeginThread(this Control control, MethodInvoker code)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(code);
                return;
            }
            code.Invoke();
        }
    }
}
