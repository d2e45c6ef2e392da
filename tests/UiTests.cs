/*
 * Drives the real main window, its presenter and the shared models from xUnit on a display with no
 * user. A collection fixture builds one MainForm on ChatTests' window thread and closes unwanted
 * modal forms and the welcome form from a timer; the assembly's orderer puts this collection after
 * all others. Each test hands its steps to the window thread through Run, which rethrows any
 * failure on the test thread with the program's log appended. Private fields, handlers and
 * OnKeyDown are reached by reflection. Some tests press real keys through the system and start
 * chat or window-manager processes, waiting from the test thread so the window thread stays free
 * to handle them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CalnoBex.Forms;
using CalnoBex.Forms.SettingPanels;
using CalnoBex.Controls;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.EnvironmentModel;
using DalneTo.Model;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("Tests.MainWindowLast", "Tests")]

namespace Tests
{
    /// <summary>
    /// Runs the main window's collection last: its presenter stays subscribed to the shared models.
    /// </summary>
    public class MainWindowLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            // OrderBy on a bool puts false before true, so only the collection named MainWindow
            // moves to the end. Being a stable sort, it leaves the others in their given order.
            return testCollections.OrderBy(o => o.DisplayName == "MainWindow");
        }
    }

    /// <summary>
    /// One main window with its presenter, run on the tests' one window thread as the program runs it (under
    /// Xvfb). Dialogs it opens by itself (login, message boxes) and the welcome form are closed as they appear.
    /// </summary>
    public class MainWindowFixture : IDisposable
    {
        /// <summary>
        /// A fresh directory per fixture, used as the program's working path and for its log.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public MainForm Form;

        /// <summary>
        /// While set, modal forms of this type are left open for the test to handle.
        /// </summary>
        public Type KeepOpen;

        public MainWindowFixture()
        {
            Directory.CreateDirectory(Dir);
            LogModel.Instance = new LogModel(Dir + "\\Log");
            GlobalModel.Instance.WorkingPath = Dir;
            // Set from the Shown handler on the window thread. The constructor blocks on it so
            // tests start only once the form is on screen, or after 20 s without failing.
            var shown = new ManualResetEvent(false);
            //on the chat tests' window thread: a second thread with a message loop races Mono's X11 driver on shared window state
            ChatTests.OnUi(() =>
            {
                // Created on the window thread, so its ticks run there every 150 ms. Each tick
                // copies the list before closing, because closing a form removes it from
                // OpenForms. A form of the KeepOpen type is spared for the test that handles it.
                var closer = new System.Windows.Forms.Timer { Interval = 150 };
                closer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(o => (o.Modal || o is FirstForm) && o.GetType() != KeepOpen).ToList())
                        form.Close();
                };
                closer.Start();
                Form = new MainForm();
                // Subscribed before Show so the first Shown cannot be missed.
                Form.Shown += (s, e) => shown.Set();
                Form.Show();
            });
            shown.WaitOne(20000);
            // Then polls up to 200 × 50 ms = 10 s for start-up to reach Completed. The loop ends
            // either way and nothing is asserted here.
            for (int i = 0; i < 200 && MainInitModel.Instance.CommonState != CommonState.Completed; i++)
                Thread.Sleep(50);
        }

        /// <summary>
        /// Runs a step on the window's thread.
        /// </summary>
        public void Run(Action<MainForm> action)
        {
            // Invoke blocks until the step has run on the window thread. An exception is caught
            // there and rethrown here with every log file's text appended and the original kept as
            // the inner exception, so a failure shows what the program logged.
            Exception error = null;
            Form.Invoke(new MethodInvoker(() =>
            {
                try { action(Form); }
                catch (Exception ex) { error = ex; }
            }));
            if (error != null) throw new Exception(error.Message + "\n" + Log(), error);
        }

        /// <summary>
        /// Joins the text of every file under Dir/Log, or returns an empty string when that folder
        /// does not exist.
        /// </summary>
        public string Log()
        {
            var dir = Path.Combine(Dir, "Log");
            return Directory.Exists(dir) ? string.Join("\n", Directory.GetFiles(dir).Select(File.ReadAllText)) : "";
        }

        /// <summary>
        /// Nothing is closed: the form and its presenter stay up when the collection ends.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Binds the collection name to the fixture, so every UiTests test shares one MainWindowFixture
    /// and they run one after another.
    /// </summary>
    [CollectionDefinition("MainWindow")]
    public class MainWindowCollection : ICollectionFixture<MainWindowFixture>
    {
    }

    [Collection("MainWindow")]
    public class UiTests
    {
        private readonly MainWindowFixture _window;

        public UiTests(MainWindowFixture window)
        {
            _window = window;
        }

        /// <summary>
        /// Reads a private instance field by name. If no such field exists, GetField returns null
        /// and the call fails with a NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Keeps the window's messages flowing while a step holds the window thread, calling
        /// DoEvents every 20 ms until the condition holds or ms passes. Nothing fails on timeout,
        /// so steps assert afterwards, and () =&gt; false serves as a plain wait of the given
        /// length.
        /// </summary>
        private static void Pump(Func<bool> until, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Calls Form.OnKeyDown through reflection, so the form's own key handling runs on a key
        /// that never went through system input. DoEvents then lets any work it posted run.
        /// </summary>
        private static void Key(MainForm form, Keys keyData)
        {
            typeof(Form).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(form, new object[] { new KeyEventArgs(keyData) });
            Application.DoEvents();
        }

        /// <summary>
        /// Returns the first item of the right-click menu whose text starts with the given prefix;
        /// First throws if none matches.
        /// </summary>
        private static ToolStripMenuItem Menu(MainForm form, string text)
        {
            return Field<ContextMenuStrip>(form, "rightMenu").Items.OfType<ToolStripMenuItem>().First(o => o.Text.StartsWith(text));
        }

        /// <summary>
        /// Chooses the 前100字 entry under the 常用单字 menu and returns the text the click loaded, which
        /// the first test expects to be 100 characters long.
        /// </summary>
        private static string LoadCommonWords(MainForm form)
        {
            Menu(form, "常用单字").DropDownItems.OfType<ToolStripMenuItem>().First(o => o.Text == "前100字").PerformClick();
            Application.DoEvents();
            return TypeData.Instance.TypeText;
        }

        [Fact]
        public void CommonWords_TypedThroughInputBox_GiveResultOnClipboardAndHistoryRow()
        {
            _window.Run(form =>
            {
                GlobalModel.Instance.Config.IsSub = true;
                // Today's count before typing; the finished text must add exactly one row.
                int before = Convert.ToInt32(MainInitModel.Instance.SqliteModel.GetTodayTypeCount(DateTime.Now));
                string text = LoadCommonWords(form);
                var see = Field<SeeRichTextBox>(form, "seeText");
                var input = Field<TextBox>(form, "tbxInput");
                Assert.Equal(100, text.Length);
                Assert.Equal(text, see.Text);

                // Half the text first, then the rest a second later, so the run has a measurable
                // duration before it finishes.
                input.Text = text.Substring(0, 50);
                Pump(() => false, 1000);
                input.Text = text;
                // Waits up to 10 s for the result row to be stored.
                Pump(() => Convert.ToInt32(MainInitModel.Instance.SqliteModel.GetTodayTypeCount(DateTime.Now)) > before);

                Assert.Equal(TypeState.TypeOver, TypeData.Instance.TypeState);
                // The result text placed on the clipboard must hold 速度.
                Assert.Contains("速度", EngineTests.ClipboardText());
                see.Select(0, 1);       // under Mono the right-typed colour shows as the text colour
                Assert.Equal(SeeRichTextBox.RightBgColor.ToArgb(), see.SelectionColor.ToArgb());
                Assert.Equal(before + 1, Convert.ToInt32(MainInitModel.Instance.SqliteModel.GetTodayTypeCount(DateTime.Now)));

                // The history grid must list exactly today's rows, the new one included. Its rows
                // load later, so they are waited for up to 3 s.
                Menu(form, "跟打历史").PerformClick();
                var history = Application.OpenForms.OfType<TypeHistoryForm>().Single();
                Pump(() => Field<DataGridView>(history, "dataGridScore").Rows.Count > 0, 3000);
                Assert.Equal(before + 1, Field<DataGridView>(history, "dataGridScore").Rows.Count);
                history.Close();

                // F2 opens a score panel whose grids must all be visible after a second.
                Key(form, Keys.F2);
                var score = Application.OpenForms.OfType<ScoreForm>().Single();
                Pump(() => false, 1000);
                Assert.True(score.Controls[0].Controls.OfType<DataGridView>().All(o => o.Visible));
                score.Close();
                Key(form, Keys.F2);     // a closed score panel no longer hears the shared speed points
                Pump(() => false, 1000);
                // Single also proves that the first, closed panel is no longer among the open
                // forms.
                Application.OpenForms.OfType<ScoreForm>().Single().Close();
            });
        }

        [Fact]
        public void ShortKeys_ReachPauseOutOrderAndRetype()
        {
            _window.Run(form =>
            {
                string text = LoadCommonWords(form);
                var input = Field<TextBox>(form, "tbxInput");
                // Five correct characters start typing; each shortcut below is checked against
                // that state.
                input.Text = text.Substring(0, 5);
                Assert.Equal(TypeState.Typing, TypeData.Instance.TypeState);

                Key(form, Keys.F1);
                Assert.True(TimeModel.Instance.IsPause);

                // Ctrl+L reorders the loaded text: it must differ from the original but hold the
                // same characters, and the input is emptied.
                Key(form, Keys.Control | Keys.L);
                Assert.NotEqual(text, TypeData.Instance.TypeText);
                Assert.Equal(text.OrderBy(c => c), TypeData.Instance.TypeText.OrderBy(c => c));
                Assert.Equal("", input.Text);

                // Five characters of the reordered text restart typing, so F3 has a run to retype.
                input.Text = TypeData.Instance.TypeText.Substring(0, 5);
                APIOpration.SwitchToThisWindow(form.Handle, true);     // F3 retypes in the window in front, else it brings it forward
                Key(form, Keys.F3);
                Assert.Equal(TypeState.WaitType, TypeData.Instance.TypeState);
                Assert.Equal("", input.Text);
                // After F3 the type area waits with an empty input and has counted one retype.
                Assert.Equal(1, TypeData.Instance.TypeInfo.ReTypes);
            });
        }

        [Fact]
        public void TypeProgress_RedrawsTheFillAndThePaceMarkerOnTheWindowThread()
        {
            // The old limit is kept and put back in finally, since Config is shared by every test.
            int limit = GlobalModel.Instance.Config.MaxLineShowLimit;
            GlobalModel.Instance.Config.MaxLineShowLimit = 100;     // the marker shows on the 100 common words
            try
            {
                _window.Run(form =>
                {
                    var progress = Field<TypeProgress>(form, "typeProgress");
                    var input = Field<TextBox>(form, "tbxInput");
                    var threads = new List<int>();
                    // Records the thread of each invalidation under a lock, so a redraw raised
                    // from another thread would still be recorded.
                    progress.Invalidated += (s, e) => { lock (threads) threads.Add(Thread.CurrentThread.ManagedThreadId); };
                    string text = LoadCommonWords(form);
                    // Thirty characters, 1.5 s, then the rest give the finished text an average
                    // speed. _maxTime above 0 shows the progress bar took on that pace.
                    input.Text = text.Substring(0, 30);
                    Pump(() => false, 1500);
                    input.Text = text;      // its speed becomes the text's average, the marker's pace
                    Pump(() => Field<double>(progress, "_maxTime") > 0);

                    // Loading the words again and typing ten characters starts a new run against
                    // that pace, which must widen the marker past 100.
                    LoadCommonWords(form);
                    input.Text = text.Substring(0, 10);
                    Pump(() => Field<int>(progress, "_maxWidth") > 100);
                    // A further 300 ms lets late redraws arrive before the threads are compared.
                    Pump(() => false, 300);

                    Assert.True(Field<int>(progress, "_maxWidth") > 100);
                    // Distinct must equal the single window thread: at least one redraw happened
                    // and none came from another thread.
                    lock (threads) Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId }, threads.Distinct());
                });
            }
            finally
            {
                GlobalModel.Instance.Config.MaxLineShowLimit = limit;
            }
        }

        [Fact]
        public void TypeProgress_ShowsTheSpeedTrace()
        {
            _window.Run(form =>
            {
                var progress = Field<TypeProgress>(form, "typeProgress");
                // Paints the control into a bitmap of its own size by calling OnPaint directly,
                // then reads the pixel one in from the left and three up from the bottom.
                Func<System.Drawing.Color> bottomLeft = () =>
                {
                    using (var bitmap = new System.Drawing.Bitmap(progress.Width, progress.Height))
                    {
                        using (var g = System.Drawing.Graphics.FromImage(bitmap))
                            typeof(TypeProgress).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic)
                                .Invoke(progress, new object[] { new PaintEventArgs(g, progress.ClientRectangle) });
                        return bitmap.GetPixel(1, progress.Height - 3);
                    }
                };
                Action<string, object[]> call = (name, args) => typeof(TypeProgress)
                    .GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(progress, args);
                // Instance_Init runs first. The pixel is taken before and after
                // Instance_NowSpeedChange(200.0), and the speed must change what is drawn there.
                call("Instance_Init", new object[] { null, EventArgs.Empty });
                var before = bottomLeft();
                call("Instance_NowSpeedChange", new object[] { 200.0 });
                Assert.NotEqual(before.ToArgb(), bottomLeft().ToArgb());
            });
        }

        [Fact]
        public void TurnPage_DisposesTheButtonsItReplaces()
        {
            _window.Run(form =>
            {
                // Created on the window thread. The buttons built for 5 pages are collected before
                // PageFirst changes and must all be disposed afterwards.
                using (var turnPage = new MMTurnPage { PageCount = 5 })
                {
                    var old = Field<PanelEx>(turnPage, "panelEx1").Controls.Cast<Control>().ToList();
                    turnPage.PageFirst = 2;
                    Assert.All(old, o => Assert.True(o.IsDisposed));
                }
            });
        }

        [Fact]
        public void TypeHistory_PreviousYearStepsBackEachClick()
        {
            _window.Run(form =>
            {
                // Two clicks on the previous-year handler move the label from the current year Y
                // to Y-2.
                var history = new TypeHistoryForm();
                history.Show();
                var preYear = typeof(TypeHistoryForm).GetMethod("btnPreYear_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                preYear.Invoke(history, new object[] { null, EventArgs.Empty });
                preYear.Invoke(history, new object[] { null, EventArgs.Empty });
                Assert.Equal((DateTime.Now.Year - 2).ToString(), Field<Label>(history, "lblTime").Text);
                history.Close();
            });
        }

        [Fact]
        public void UpdateForm_ShowsTheNoUpdateMessage()
        {
            _window.Run(form =>
            {
                // With a null entity, the state label must be visible and start with 没有找到更新.
                var update = new UpdateForm();
                update.Show();
                update.SetEntity(null);
                var state = Field<Label>(update, "lblState");
                Assert.True(state.Visible);
                Assert.StartsWith("没有找到更新", state.Text);
                update.Close();
            });
        }

        [Fact]
        public void WebBrowserVisual_ShownAfterCloseInitialises()
        {
            _window.Run(form =>
            {
                using (var box = new RichTextBox())
                {
                    // Showing after Close must still set the private inited flag.
                    var visual = new WebBrowserVisual(box);
                    visual.Close();
                    visual.Show();
                    Assert.True(Field<bool>(visual, "inited"));
                }
            });
        }

        /// <summary>
        /// Presses a key on this display (XTest, through the Windows API stand-in), as the user does.
        /// </summary>
        private static void Press(Keys key)
        {
            // keybd_event with flags 0 presses the key and with 2 (key up) releases it. The key
            // therefore goes through the display to whatever window is in front and to any
            // keyboard hook.
            APIOpration.keybd_event((byte)key, 0, 0, UIntPtr.Zero);
            APIOpration.keybd_event((byte)key, 0, 2, UIntPtr.Zero);
        }

        private static void WaitFor(Func<bool> until)
        {
            // Polls up to 100 × 100 ms = 10 s on the calling thread without pumping messages. It
            // is used outside Run so the window thread stays free to handle the keys.
            for (int i = 0; i < 100 && !until(); i++) Thread.Sleep(100);
        }

        [Fact]
        public void GlobalF4_LoadsTheGroupsSegmentWhileTheChatWindowIsInFront()
        {
            // A random group name, also used as the chat window's title, so FindWindow finds only
            // this run's chat.
            string group = "群" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var f4 = GlobalModel.Instance.Config.F4Global;
            // The chat shows a three-line message: a first line, the body line and a marker ending
            // in 第8段. F4 must load the body line as the text and 8 as the segment id.
            using (var chat = ChatTests.StartChat(group, "醉翁亭记\n环滁皆山也。\n-----第8段"))
            {
                try
                {
                    _window.Run(form =>
                    {
                        // On the window thread, the group becomes the current one, F4 turns
                        // global, and the key is registered again through the presenter's private
                        // HotKeyModel.
                        GlobalModel.Instance.GroupData.Now = group;
                        f4.IsGlobal = true;
                        //the engine tests' presenter, which has no window, took the key first: it belongs to this window's
                        APIOpration.UnregisterHotKey(IntPtr.Zero, f4.Id);
                        var presenter = Field<DalneTo.Presenter.MainFormPresenter>(form, "_presenter");
                        ((HotKeyModel)presenter.GetType().GetProperty("HotKeyModel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(presenter)).AddHotKey(f4.Key, f4.Id);
                    });
                    // The chat window is brought forward so F4 is pressed while it, not the main
                    // window, is in front.
                    APIOpration.SwitchToThisWindow(APIOpration.FindWindow(null, group), true);
                    Press(Keys.F4);
                    WaitFor(() => TypeData.Instance.TypeText == "环滁皆山也。");
                    Assert.Equal("8", TypeData.Instance.TypeInfo.Id);
                }
                finally
                {
                    // Put back on the window thread, and the chat process is killed even on
                    // failure.
                    _window.Run(form => f4.IsGlobal = false);
                    chat.Kill();
                }
            }
        }

        [Fact]
        public void KeyBoardHook_CountsTheKeysPressedOnThisDisplay()
        {
            const string text = "春眠不觉晓";
            var config = GlobalModel.Instance.Config;
            config.KeyBoardHook = true;
            try
            {
                _window.Run(form =>
                {
                    // Before any key is pressed, the hook is installed for this program's module,
                    // a short text is loaded, and the type area is activated on the window thread.
                    KeyBoardHookModel.Instance.Init(form.GetModuleName());
                    TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "1", Title = "春晓", Aritle = text });
                    APIOpration.SwitchToThisWindow(form.Handle, true);
                    form.ActiveTypeArea();
                });
                Press(Keys.F1);     // not typing yet: it only shows the hook its first key
                WaitFor(() => KeyBoardHookModel.hKeyboardHook == 1);
                // Four Left presses in the main window must each count as a key.
                for (int i = 0; i < 4; i++) Press(Keys.Left);
                WaitFor(() => TypeData.Instance.KickTimes == 4);
                // Keys sent while a chat window is in front must not count. The chat echoes what
                // it received, and "\na" in its output shows that A and Enter reached it.
                string group = "群" + Guid.NewGuid().ToString("N").Substring(0, 6);
                using (var chat = ChatTests.StartChat(group, "开始"))
                {
                    APIOpration.SwitchToThisWindow(APIOpration.FindWindow(null, group), true);
                    Press(Keys.A);      // typed and sent in the chat window in front: not counted
                    Press(Keys.Enter);
                    Thread.Sleep(1000);
                    chat.Kill();
                    Assert.Contains("\na", chat.StandardOutput.ReadToEnd().Replace("\r", ""));
                }
                // Typing the whole text finishes the run before Run returns. KickTimes still at 4
                // shows the chat keys were not counted, and the entry keyed 退格 must be hidden.
                _window.Run(form =>
                {
                    APIOpration.SwitchToThisWindow(form.Handle, true);
                    Field<TextBox>(form, "tbxInput").Text = text;
                });
                Assert.Equal(TypeState.TypeOver, TypeData.Instance.TypeState);
                Assert.Equal(4, TypeData.Instance.KickTimes);
                Assert.True(TypeData.Instance.GetTypeAchievement().AchievementDic["退格"].TemporaryHide);
            }
            finally
            {
                config.KeyBoardHook = false;
            }
        }

        [Fact]
        public void UnderAWindowManager_F5ListsTheChatGroupAndF3Retypes()
        {
            string group = "群" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Starts a window manager on the display; it is killed in finally whatever happens.
            using (var manager = Process.Start(new ProcessStartInfo("openbox") { UseShellExecute = false }))
            {
                try
                {
                    // Waits up to 10 s for the manager's own window, then one second more.
                    WaitFor(() => APIOpration.FindWindow(null, "Openbox") != IntPtr.Zero);
                    Thread.Sleep(1000);     // it takes the main window into a frame of its own
                    using (var chat = ChatTests.StartChat(group, "开始"))
                    {
                        try
                        {
                            _window.Run(form =>
                            {
                                // With no current group, F5 must list the open chat window's
                                // group.
                                GlobalModel.Instance.GroupData.Now = null;
                                Key(form, Keys.F5);
                                Assert.Contains(GlobalModel.Instance.GroupData.GroupList, o => o.Name == group);

                                string text = LoadCommonWords(form);
                                var input = Field<TextBox>(form, "tbxInput");
                                input.Text = text.Substring(0, 5);
                                // Waits until the window manager has actually put the main window
                                // in front before F3 is pressed.
                                APIOpration.SwitchToThisWindow(form.Handle, true);
                                Pump(() => APIOpration.GetForegroundWindow() == form.Handle);
                                Key(form, Keys.F3);
                                Assert.Equal(TypeState.WaitType, TypeData.Instance.TypeState);
                                Assert.Equal("", input.Text);
                            });
                        }
                        finally
                        {
                            chat.Kill();
                        }
                    }
                }
                finally
                {
                    manager.Kill();
                }
            }
        }

        [Fact]
        public void SettingForm_SavesAutoGetMatchToTheConfigFile()
        {
            // The settings form is modal, so the fixture's closer would shut it; KeepOpen spares
            // it until finally.
            _window.KeepOpen = typeof(SettingForm);
            try
            {
                _window.Run(form =>
                {
                    GlobalModel.Instance.Config.AutoGetMatch = true;
                    // Started before the menu click so its ticks can act on the settings form
                    // while the click is still showing it. The first tick that finds the form
                    // stops the timer, unchecks the option, clicks save through the protected
                    // OnClick and closes the form.
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        var setting = Application.OpenForms.OfType<SettingForm>().FirstOrDefault();
                        if (setting == null) return;
                        timer.Stop();
                        var page = setting.Controls.OfType<SettingDefalutPage>().Single();
                        Field<CheckBox>(page, "cbxAutoGetMatch").Checked = false;
                        Field<MMButtonWin8>(page, "btnSaveDefault").GetType()
                            .GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(Field<MMButtonWin8>(page, "btnSaveDefault"), new object[] { EventArgs.Empty });
                        setting.Close();
                    };
                    timer.Start();
                    Menu(form, "设置").PerformClick();
                });
            }
            finally
            {
                _window.KeepOpen = null;
            }
            // Checked after the window step: the in-memory config and the file reloaded from disk
            // must both hold the unchecked value.
            Assert.False(GlobalModel.Instance.Config.AutoGetMatch);
            Assert.False(GlobalModel.Instance.ConfigModel.ConfigLoad<Config>(ConfigType.FormInfo).AutoGetMatch);
        }
    }
}
