/*
 * Exercises QQOperation's routes between typing data and a group chat: reading a segment from
 * clipboard text, reading one from a named group window, and posting a result line into that
 * window. Window work runs through OnUi, one long-lived STA thread with a message loop that the
 * control tests also use. Each window test launches a ChatWindow process titled with a random
 * group name, so title lookups find only that window. Loaded segments are checked on
 * TypeData.Instance.TypeInfo, and a failed send on TypeData.Instance.SendState.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.EnvironmentModel;
using DalneTo.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Loading a segment from the group window and sending results to it. The window tests run on
    /// the stand-ins in stubs/chat/bin (the user32 library next to DalneTo.dll, ChatWindow.exe).
    /// </summary>
    public class ChatTests
    {
        /// <summary>
        /// There are three messages. Each has a sender-and-time line, a title line, a text line and
        /// a dashed marker line. The first two markers carry segment numbers 2 and 3 and the last
        /// carries none.
        /// </summary>
        private const string History =
            "群友 10:00:01\r\n岳阳楼记\r\n庆历四年春，滕子京谪守巴陵郡。\r\n-----第2段\r\n" +
            "群友 10:05:00\r\n心的出口\r\n越明年，政通人和，百废具兴。\r\n-----第3段-共9段\r\n" +
            "群友 10:06:00\r\n闲聊\r\n这一条没有段号\r\n-----\r\n";

        public ChatTests()
        {
            // Every test starts with a fresh log folder.
            LogModel.Instance = new LogModel(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// Created once on the window thread and then kept; Invoke marshals onto the thread that
        /// owns its handle.
        /// </summary>
        private static Control _ui;

        /// <summary>
        /// Runs on one window thread with a message loop, as the program's own calls do.
        /// </summary>
        internal static void OnUi(MethodInvoker action)
        {
            // The first call starts a background STA thread, which the clipboard requires, creates
            // the control there and runs a message loop. Waiting on ready makes sure the handle
            // exists before Invoke is used.
            if (_ui == null)
            {
                var ready = new ManualResetEvent(false);
                var thread = new Thread(() =>
                                        {
                                            _ui = new Control();
                                            _ui.CreateControl();
                                            ready.Set();
                                            Application.Run();
                                        }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
            }
            // Invoke blocks until the action finishes and rethrows its exceptions on the caller,
            // so asserts inside still fail the test.
            _ui.Invoke(action);
        }

        [Fact]
        public void GetTextFromClipboard_LoadsNewestNumberedSegment()
        {
            OnUi(() =>
                 {
                     Clipboard.SetText(History);
                     // The newest numbered message is loaded, segment 3 with its title and text
                     // lines, and the later unnumbered one is skipped.
                     new QQOperation().GetTextFromClipboard();
                     Assert.Equal("3", TypeData.Instance.TypeInfo.Id);
                     Assert.Equal("心的出口", TypeData.Instance.TypeInfo.Title);
                     Assert.Equal("越明年，政通人和，百废具兴。", TypeData.Instance.TypeInfo.Text);

                     Clipboard.Clear();      // nothing to load: the segment stays
                     new QQOperation().GetTextFromClipboard();
                     Assert.Equal("3", TypeData.Instance.TypeInfo.Id);
                 });
        }

        internal static Process StartChat(string group, string firstMessage)
        {
            // The window program is found four folders above the test assembly and run under mono,
            // with the group as window title and the first message as its text.
            string exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ChatTests).Assembly.Location), "../../../../stubs/chat/bin/ChatWindow.exe"));
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + group + "\" \"" + firstMessage + "\"")
                       {
                           UseShellExecute = false,
                           RedirectStandardOutput = true
                       };
            Process chat = Process.Start(info);
            // Polls up to 50 times at 200 ms, about ten seconds, for a visible window with that
            // title.
            for (int i = 0; i < 50 && !APIOpration.IsWindowVisible(APIOpration.FindWindow(null, group)); i++)
                Thread.Sleep(200);
            Thread.Sleep(1000);     // let it lay out and take input
            return chat;
        }

        [Fact]
        public void GetTextFromQQ_LoadsSegmentFromGroupWindow()
        {
            string group = "群" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Process chat = StartChat(group, "小石潭记\n从小丘西行百二十步。\n-----第7段"))
            {
                try
                {
                    // The group list is refreshed from open windows before the random group can be
                    // found and chosen as Now.
                    GroupOprationModel.Instance.RefreshGroup();
                    Assert.Contains(GlobalModel.Instance.GroupData.GroupList, o => o.Name == group);
                    GlobalModel.Instance.GroupData.Now = group;
                    var done = new ManualResetEvent(false);
                    var operation = new QQOperation();
                    TyEventArgs<CommonState> result = null;
                    // Subscribed before the call, because the outcome is reported through
                    // AsynCompleted.
                    operation.AsynCompleted += (s, e) => { result = e; done.Set(); };
                    OnUi(() => operation.GetTextFromQQ());
                    Assert.True(done.WaitOne(10000));
                    Assert.Equal(CommonState.Completed, result.Result);
                    Assert.Equal("7", TypeData.Instance.TypeInfo.Id);
                    Assert.Equal("从小丘西行百二十步。", TypeData.Instance.TypeInfo.Text);
                }
                finally
                {
                    chat.Kill();
                }
            }
        }

        [Fact]
        public void SendToQQ_PostsToGroupWindowOrReportsNotFound()
        {
            string group = "群" + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (Process chat = StartChat(group, "开始"))
            {
                int sent = 0;
                try
                {
                    GlobalModel.Instance.GroupData.Now = group;
                    GlobalModel.Instance.Config.SendFlag = SendFlag.Enter;
                    // SendToQQ is expected to return 1 when the group window exists here and 0
                    // when it does not.
                    OnUi(() => sent = new QQOperation().SendToQQ("速度88.88 击键6.50"));
                    Thread.Sleep(500);
                }
                finally
                {
                    chat.Kill();
                }
                // Killing the process first closes its redirected output, so ReadToEnd returns
                // everything it printed, including the posted line.
                Assert.Equal(1, sent);
                Assert.Contains("速度88.88 击键6.50", chat.StandardOutput.ReadToEnd());
            }

            // No window carries this name, so nothing is sent and SendState records NotFound.
            GlobalModel.Instance.GroupData.Now = "没有这个群";
            OnUi(() => Assert.Equal(0, new QQOperation().SendToQQ("x")));
            Assert.Equal(SendState.NotFound, TypeData.Instance.SendState);
        }
    }
}
