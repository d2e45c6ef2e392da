/*
 * Works the chosen group's chat window (GroupData.Now) through APIOpration. GetTextFromQQ brings
 * the window forward on its own STA thread, copies the message list to the clipboard, takes the
 * newest segment from it and loads it as the text to type, then goes back to the window that was
 * in front. GetTextFromClipboard does the same from what is already on the clipboard. SendToQQ
 * pastes the clipboard into the group window's input box and presses the configured send key.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.EnvironmentModel;

namespace DalneTo.Model
{
    /// <summary>
    /// 群窗口操作：载文、发送成绩
    /// </summary>
    public class QQOperation : TyExcute<CommonState>
    {
        /// <summary>
        /// Supplies the three patterns LoadDuan uses: FindAllDuan picks the segment, FindTitle
        /// gives the title and body lines, and FindDuanHao gives the segment number.
        /// </summary>
        private readonly GetData _getData = new GetData();

        //载文前的前台窗口，载文后切回
        private IntPtr _backWindow;

        /// <summary>
        /// Set by GetTextFromQQ on the calling thread so that the worker thread in Do can run
        /// LoadDuan back on that thread through OnUIThread; when it is null, the action runs on the
        /// worker thread itself.
        /// </summary>
        private SynchronizationContext _context;

        /// <summary>
        /// 从群窗口载文（F4）
        /// </summary>
        public void GetTextFromQQ()
        {
            // Has to be read here and not in Do, because the worker thread that Do runs on has a
            // different current context.
            _context = SynchronizationContext.Current;
            _backWindow = APIOpration.GetForegroundWindow();
            Asyn();
        }

        public override void Asyn()
        {
            // A second call while one is still running is ignored; the Completed and Error states
            // both let a new run start.
            if (CommonState == CommonState.Doing) return;
            CommonState = CommonState.Doing;
            //剪切板需要STA线程
            Thread = new Thread(Do) { IsBackground = true };
            // The apartment state has to be set before Start, and the clipboard calls inside Do
            // need STA.
            Thread.SetApartmentState(ApartmentState.STA);
            Thread.Start();
        }

        protected override void Do()
        {
            try
            {
                // Zero covers both cases: no group chosen, and no window with that title; both end
                // in the catch below.
                IntPtr hWnd = FindGroupWindow();
                if (hWnd == IntPtr.Zero)
                    throw new Exception("未找到群窗口：" + GlobalModel.Instance.GroupData.Now);
                //点击消息区，全选复制
                ClickWindow(hWnd, 0.3);
                // Ctrl+A then Ctrl+C, each pressed and released as a chord by PressKeys.
                PressKeys(Keys.ControlKey, Keys.A);
                PressKeys(Keys.ControlKey, Keys.C);
                // Gives the chat window time to put the copied text on the clipboard. On this
                // worker thread Wait is a plain sleep.
                Wait(300);
                bool loaded = false;
                // Send blocks until LoadDuan has run, so loaded holds its result before the next
                // line reads it.
                OnUIThread(() => loaded = LoadDuan(Clipboard.GetText()));
                // Switches back before the check, so the earlier window comes forward again even
                // when no segment was found.
                APIOpration.SwitchToThisWindow(_backWindow, true);
                if (!loaded)
                    throw new Exception("群窗口中未找到文段");
                CommonState = CommonState.Completed;
                RaiseAsynCompleted(new TyEventArgs<CommonState>(CommonState.Completed));
            }
            catch (Exception ex)
            {
                // Every failure of the run, including a missing window, is logged as
                // ClipboardError, leaves the state at Error and is passed on through the
                // completion event.
                Exception = ex;
                LogModel.Instance.WriteLog(LogType.ClipboardError, ex);
                CommonState = CommonState.Error;
                RaiseAsynCompleted(new TyEventArgs<CommonState>(CommonState.Error, ex));
            }
        }

        /// <summary>
        /// 从剪切板载文（Alt+E）
        /// </summary>
        public void GetTextFromClipboard()
        {
            // Runs on the caller's thread, which must be STA for the clipboard; the result is
            // dropped, so no segment means nothing happens.
            LoadDuan(Clipboard.GetText());
        }

        public void SendToClipBoard(string text)
        {
            Clipboard.SetText(text);
        }

        /// <summary>
        /// 发送文本到群，发送成功返回1
        /// </summary>
        public int SendToQQ(string text)
        {
            // Replaces whatever was on the clipboard before the paste.
            SendToClipBoard(text);
            return SendToQQ();
        }

        /// <summary>
        /// 发送剪切板内容（文本或图片）到群，发送成功返回1
        /// </summary>
        public int SendToQQ()
        {
            // When there is no window, the method returns 0 before any click or key, and the
            // clipboard is left as set.
            IntPtr hWnd = FindGroupWindow();
            if (hWnd == IntPtr.Zero)
            {
                TypeData.Instance.SendState = SendState.NotFound;
                return 0;
            }
            IntPtr back = APIOpration.GetForegroundWindow();
            //点击输入框，粘贴
            ClickWindow(hWnd, 0.9);
            PressKeys(Keys.ControlKey, Keys.V);
            // Keys.Menu is the Alt key. AltS sends Alt+S, CEnter sends Ctrl+Enter, and any other
            // value sends a bare Enter.
            switch (GlobalModel.Instance.Config.SendFlag)
            {
                case SendFlag.AltS:
                    PressKeys(Keys.Menu, Keys.S);
                    break;
                case SendFlag.CEnter:
                    PressKeys(Keys.ControlKey, Keys.Enter);
                    break;
                default:
                    PressKeys(Keys.Enter);
                    break;
            }
            // Lets the chat window handle the keys before focus goes back to the previous window.
            Wait(300);
            APIOpration.SwitchToThisWindow(back, true);
            // Completed and the return of 1 are set once the keys have been sent; nothing here
            // reads a result back from the chat window.
            TypeData.Instance.SendState = SendState.Completed;
            return 1;
        }

        /// <summary>
        /// 取最新一段：标题行、正文行、-----第N段
        /// </summary>
        private bool LoadDuan(string text)
        {
            // With no match the method returns false and the current type info stays as it is.
            Match duan = _getData.FindAllDuan.Match(text);
            if (!duan.Success) return false;
            // Searched only inside the segment: the first match is the title and NextMatch is the
            // body. A failed match has an empty Value, so a missing body gives an empty Aritle.
            Match title = _getData.FindTitle.Match(duan.Value);
            TypeData.Instance.SetTypeInfo(new TypeInfoArgs()
                                          {
                                              Id = _getData.FindDuanHao.Match(duan.Value).Value,
                                              Title = title.Value.Trim(),
                                              Aritle = title.NextMatch().Value.Trim()
                                          });
            return true;
        }

        private IntPtr FindGroupWindow()
        {
            // A null or empty group name returns Zero without a window search; otherwise
            // FindWindow looks for a window whose title equals the name, with any class.
            string now = GlobalModel.Instance.GroupData.Now;
            if (string.IsNullOrEmpty(now)) return IntPtr.Zero;
            return APIOpration.FindWindow(null, now);
        }

        /// <summary>
        /// 激活窗口并在其高度的 part 处单击，之后光标放回原处
        /// </summary>
        private void ClickWindow(IntPtr hWnd, double part)
        {
            // The 200 ms pause lets the window come to the front before its rectangle is read and
            // the click lands on it.
            APIOpration.SwitchToThisWindow(hWnd, true);
            Wait(200);
            APIOpration.RECT rect = new APIOpration.RECT();
            APIOpration.GetWindowRect(hWnd, ref rect);
            Point old = new Point();
            APIOpration.GetCursorPos(ref old);
            // Horizontal centre, and part of the height from the top. For example, Top 100, Bottom
            // 600 and part 0.3 give y = 100 + 150 = 250.
            APIOpration.SetCursorPos((rect.Left + rect.Right) / 2, rect.Top + (int)((rect.Bottom - rect.Top) * part));
            // Down and up in one call makes a single left click at the cursor position that was
            // just set.
            APIOpration.mouse_event(APIOpration.MouseEventFlag.LeftDown | APIOpration.MouseEventFlag.LeftUp, 0, 0, 0, UIntPtr.Zero);
            APIOpration.SetCursorPos(old.X, old.Y);
            Wait(100);
        }

        /// <summary>
        /// 按下各键再倒序抬起
        /// </summary>
        private void PressKeys(params Keys[] keys)
        {
            // For (ControlKey, A) the order is Ctrl down, A down, A up, Ctrl up, so the modifier
            // stays held for the whole chord.
            foreach (Keys key in keys)
                APIOpration.keybd_event((byte)key, 0, 0, UIntPtr.Zero);
            for (int i = keys.Length - 1; i >= 0; i--)
                APIOpration.keybd_event((byte)keys[i], 0, APIOpration.KEYEVENTF_KEYUP, UIntPtr.Zero);
            Wait(100);
        }

        /// <summary>
        /// 在界面线程上等待时处理消息，剪切板的内容仍能被别的程序取走
        /// </summary>
        private static void Wait(int milliseconds)
        {
            // On a Windows Forms thread the wait is cut into 10 ms sleeps with message pumping in
            // between, so the window keeps answering. On any other thread it is a single sleep.
            if (SynchronizationContext.Current is WindowsFormsSynchronizationContext)
            {
                DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
                while (DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            else
                Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Send runs the action on the captured context's thread and returns only when it has
        /// finished.
        /// </summary>
        private void OnUIThread(Action action)
        {
            if (_context != null)
                _context.Send(o => action(), null);
            else
                action();
        }
    }
}
