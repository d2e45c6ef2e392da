/*
 * Drives the typing engine end to end through a MainFormPresenter built once, on an STA thread,
 * over a FakeView. Tests load a text through TypeData.SetTypeInfo and type it through
 * TypeSourceModel.SourceModel as key presses plus text changes. They then check the result line on
 * the clipboard, TypeData counters, TimeModel seconds, stored score rows and what the fake view
 * recorded. WinForms clipboard calls need an STA thread, so most tests run their body inside
 * RunSta. The constructor resets shared config flags before each test because earlier tests change
 * them. The assembly attribute keeps tests from running at once on these shared singletons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DalneTo.Data;
using DalneTo.Entity.RespondEntity;
using DalneTo.Interface;
using DalneTo.Model;
using DalneTo.Model.MatchService;
using DalneTo.Presenter;
using DalneTo.View;
using Xunit;

// The engine works on shared singletons (TypeData, TimeModel, GlobalModel): no two tests at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The typing engine on the presenter's own path: a text set through TypeData, typed through
    /// the TypeSourceModel the presenter made, the result computed, stored and put on the clipboard.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// Twenty characters. Type sends two keys per two-character chunk, so typing it whole gives
        /// 20 key strokes and a code length of 20 / 20 = 1.00.
        /// </summary>
        private const string Poem = "春眠不觉晓处处闻啼鸟夜来风雨声花落知多少";

        private static FakeView _view;
        /// <summary>
        /// Static so the presenter and view survive across test instances. The constructor builds
        /// them only when the presenter is still null.
        /// </summary>
        private static MainFormPresenter _presenter;

        public EngineTests()
        {
            RunSta(() =>
                   {
                       if (_presenter != null) return;
                       string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                       Directory.CreateDirectory(dir);
                       LogModel.Instance = new LogModel(dir);
                       GlobalModel.Instance.WorkingPath = dir;
                       var done = new ManualResetEvent(false);
                       // Attached before the presenter is created and initialised, and waited on
                       // after, so a completion raised during PresenterInit is still caught. The
                       // wait allows 60 s.
                       MainInitModel.Instance.AsynCompleted += (s, e) => done.Set();
                       _view = new FakeView();
                       _presenter = new MainFormPresenter(_view);
                       _presenter.PresenterInit();
                       Assert.True(done.WaitOne(60000));
                   });
            // Reset on every test because individual tests switch IsReplace and LastErrorNotSend
            // on, and these settings live on the shared config.
            var config = GlobalModel.Instance.Config;
            config.IsSub = true;
            config.IsReplace = false;
            config.LastErrorNotSend = false;
            config.KeyBoardHook = false;
            config.SplitString = " ";
            config.UserSignWrite = "";
        }

        /// <summary>
        /// Runs the action on a new STA thread and joins it. Any exception, including a failed
        /// assertion, is caught there and rethrown on the calling thread, wrapped with the original
        /// as InnerException so the test fails with it.
        /// </summary>
        internal static void RunSta(ThreadStart action)
        {
            Exception error = null;
            var thread = new Thread(() =>
                                    {
                                        try { action(); } catch (Exception ex) { error = ex; }
                                    });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>
        /// Types the text in chunks of two characters, two keys a chunk, a little time apart.
        /// </summary>
        internal static void Type(string typed, int from = 0)
        {
            var source = TypeSourceModel.SourceModel;
            // Each step adds two characters from index from. A 20-character text takes 10 steps.
            // If the length is odd, Math.Min clamps the last prefix to the full text.
            for (int i = from; i < typed.Length; i += 2)
            {
                Thread.Sleep(20);
                source.KeyDown(Keys.A);
                source.KeyDown(Keys.J);
                // TextChange always gets the whole prefix typed so far, not only the new chunk. It
                // is the same call the back-edit test uses to shorten the text.
                source.TextChange(typed.Substring(0, Math.Min(typed.Length, i + 2)));
            }
        }

        /// <summary>
        /// Reads the clipboard's text again while it shows '?' marks: under Mono, when a second thread pumps
        /// X events (the chat tests' window thread), a read can miss the UTF-8 form and take the Latin-1 one.
        /// </summary>
        internal static string ClipboardText()
        {
            string text = Clipboard.GetText();
            // Up to five extra reads. Whatever the last read returns is used.
            for (int i = 0; i < 5 && text.Contains("?"); i++) text = Clipboard.GetText();
            return text;
        }

        private static int ScoreRows()
        {
            // Number of score rows stored in the SQLite model, used to detect whether a result was
            // saved.
            return Convert.ToInt32(MainInitModel.Instance.SqliteModel.GetAllTypeCount());
        }

        private static void WaitRows(int count)
        {
            // Polls every 100 ms for up to 5 s and returns without asserting. The caller checks
            // the count itself.
            for (int i = 0; i < 50 && ScoreRows() < count; i++) Thread.Sleep(100);
        }

        [Fact]
        public void TypingToTheEnd_PutsResultLineOnClipboardAndStoresScore()
        {
            RunSta(() =>
                   {
                       int rows = ScoreRows();
                       // Seeded with a dash so an earlier result line cannot satisfy the
                       // assertions below.
                       Clipboard.SetText("-");
                       TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "7", Title = "春晓", Aritle = Poem });
                       Type(Poem);

                       var data = TypeData.Instance;
                       // The measured typing seconds that the expected figures are derived from.
                       double seconds = TimeModel.Instance.Times;
                       Assert.Equal(TypeState.TypeOver, data.TypeState);
                       Assert.Equal(20, data.KickTimes);
                       string line = ClipboardText();
                       // Speed is characters per minute: 20 × 60 / seconds. With 4 s that is
                       // 300.00. The keystroke rate is 20 / seconds, here 5.00, formatted to two
                       // places like the line.
                       Assert.StartsWith("第7段 速度" + (20 * 60 / seconds).ToString("0.00"), line);
                       Assert.Contains("击键" + (20 / seconds).ToString("0.00"), line);
                       Assert.Contains("码长1.00", line);
                       // The line put on the clipboard is also kept as the last sent text.
                       Assert.Equal(line, DalneTo.Data.TempData.Instance.LastSend);
                       // The score is stored in the background, so this waits for one more row
                       // before asserting it.
                       WaitRows(rows + 1);
                       Assert.Equal(rows + 1, ScoreRows());
                   });
        }

        [Fact]
        public void WrongCharacters_CountedAndOverTenPercentNotStored()
        {
            RunSta(() =>
                   {
                       var chars = Poem.ToCharArray();
                       // One wrong character out of 20, at index 3.
                       chars[3] = '错';
                       TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "8", Title = "春晓", Aritle = Poem });
                       Type(new string(chars));
                       double seconds = TimeModel.Instance.Times;
                       string line = ClipboardText();
                       // one wrong character costs five from the speed
                       Assert.Contains("速度" + ((20 - 5) * 60 / seconds).ToString("0.00"), line);
                       Assert.Contains("错字1", line);
                       // The wrong index reaches the view through the coloured SetWordStyle
                       // overload, which FakeVisual records.
                       Assert.Contains(3, _view.Visual.Wrong);

                       int rows = ScoreRows();
                       // Indexes 3, 5 and 6 are now wrong: 3 / 20 = 15 %, over ten percent. The
                       // first run had 1 / 20 = 5 % and was sent.
                       chars[5] = chars[6] = '错';
                       Clipboard.SetText("-");
                       TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "9", Title = "春晓", Aritle = Poem });
                       Type(new string(chars));
                       Assert.Equal(3, TypeData.Instance.ErrorWords.Count);
                       // Gives a late clipboard write or score store time to happen before the
                       // test asserts that neither did.
                       Thread.Sleep(300);
                       Assert.Equal("-", ClipboardText());
                       Assert.Equal(rows, ScoreRows());
                   });
        }

        [Fact]
        public void LastErrorNotSend_EndsWrongWhenACharacterIsWrong()
        {
            RunSta(() =>
                   {
                       // With this flag on, a wrong last character (多 typed in place of 少) ends in
                       // the Wrong state. After InitAll, retyping correctly ends in TypeOver.
                       GlobalModel.Instance.Config.LastErrorNotSend = true;
                       TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "1", Title = "春晓", Aritle = Poem });
                       Type(Poem.Substring(0, 19) + "多");
                       Assert.Equal(TypeState.Wrong, TypeData.Instance.TypeState);
                       TypeData.Instance.InitAll();
                       Type(Poem);
                       Assert.Equal(TypeState.TypeOver, TypeData.Instance.TypeState);
                   });
        }

        [Fact]
        public void BackEdits_CountDeletedCharactersAndTheirPlace()
        {
            RunSta(() =>
                   {
                       TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "2", Title = "春晓", Aritle = Poem });
                       var source = TypeSourceModel.SourceModel;
                       // 春眠不 to 春眠 deletes 不. Going back up to 春眠不 and then down to 春 deletes 眠
                       // and 不. That makes three deleted characters, 不 twice, which gives
                       // BackTimes 3 and the [不]2次 entry.
                       source.TextChange("春眠不");
                       source.TextChange("春眠");
                       source.TextChange("春眠不");
                       source.TextChange("春");
                       // Restarts from the first chunk, so the text is sent again as prefixes from
                       // 春眠 up to the whole poem.
                       Type(Poem, 0);
                       Assert.Equal(3, TypeData.Instance.BackTimes);
                       Assert.Contains("回次：[不]2次", ClipboardText());
                       // the reports still cover the text once
                       Assert.Equal(Poem, string.Concat(DalneTo.Data.TempData.Instance.TypeReport.Select(o => o.Word)));
                   });
        }

        [Fact]
        public void Pause_TimeIsLeftOut()
        {
            RunSta(() =>
                   {
                       TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "3", Title = "春晓", Aritle = Poem });
                       // Ten characters typed, then one idle second before F1 pauses.
                       Type(Poem.Substring(0, 10));
                       Thread.Sleep(1000);
                       // Press raises ShortKey carrying the key and a KeyEventArgs for it.
                       _view.Press(Keys.F1);
                       Assert.Equal(TypeState.Pause, TypeData.Instance.TypeState);
                       Thread.Sleep(1200);
                       Type(Poem, 10);
                       var data = TypeData.Instance;
                       // The pause lasted 1.2 s. Times must be more than 1.1 s below the total use
                       // time, so the pause was left out of the typing seconds.
                       Assert.True(TimeModel.Instance.Times < data.TotalUseTime.TotalSeconds - 1.1);
                       Assert.Contains("暂停：1次0:01秒", ClipboardText());
                   });
        }

        [Fact]
        public void Compute_WithNoStartRecorded_AddsNothing()
        {
            // Init clears the timer, so no start is recorded. Compute then returns false and
            // leaves Times unchanged.
            TimeModel.Instance.Init();
            double times = TimeModel.Instance.Times;
            Assert.False(TimeModel.Instance.Compute(DateTime.Now));
            Assert.Equal(times, TimeModel.Instance.Times);
        }

        [Fact]
        public void SpeedPoints_WithoutMarkers_SplitIntoFiveEqualSegments()
        {
            var model = new DalneTo.Model.SpeedPointModel.SpeedPointModel();
            var done = new ManualResetEvent(false);
            model.AsynCompleted += (s, e) => done.Set();
            // Ten reports of two characters each, covering the 20-character poem with no markers.
            // Split five ways, 20 / 5 gives segments of 4 characters.
            model.SetSource(Enumerable.Range(0, 10).Select(i => new DalneTo.Data.TypeReportData
                            { Start = i * 2, Word = Poem.Substring(i * 2, 2), Kicks = 2, UseTime = TimeSpan.FromSeconds(1) }).ToList(), Poem);
            Assert.True(done.WaitOne(5000));
            Assert.Equal(new[] { 4, 4, 4, 4, 4 }, model.CurrentResult.Select(o => o.Text.Length).ToArray());
        }

        [Fact]
        public void NewText_ShowsItsOwnAverage()
        {
            RunSta(() =>
                   {
                       const string typed = "欲穷千里目更上一层楼";
                       TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "8", Title = "登楼", Aritle = typed });
                       // A text never typed shows 0. Once typed, its average is above 0. A
                       // different text shows 0 again, and returning to id 8 shows its stored
                       // average.
                       Assert.Equal(0, _view.PerSpeed);
                       Type(typed);
                       Assert.True(_view.PerSpeed > 0);
                       TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "9", Title = "新文", Aritle = "白日依山尽黄河入海流" });
                       Assert.Equal(0, _view.PerSpeed);
                       TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "8", Title = "登楼", Aritle = typed });
                       Assert.True(_view.PerSpeed > 0);
                   });
        }

        [Fact]
        public void RetypeAndOutOrder()
        {
            RunSta(() =>
                   {
                       TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "4", Title = "春晓", Aritle = Poem });
                       Type(Poem.Substring(0, 6));
                       // Restarting after six characters returns to WaitType with the key strokes
                       // cleared. The later full run reports one retype of 6 characters.
                       TypeData.Instance.InitAll();
                       Assert.Equal(TypeState.WaitType, TypeData.Instance.TypeState);
                       Assert.Equal(0, TypeData.Instance.KickTimes);
                       Type(Poem);
                       Assert.Contains("重打：1次(6字)", ClipboardText());

                       string hash = TypeData.Instance.TypeInfo.HashCode;
                       // OutOrder shuffles the text. The characters match as a multiset,
                       // TypeInfo.Text follows the new order, ReTypes is reset and the hash
                       // changes.
                       _view.Command(MainFormEnum.OutOrder);
                       string text = TypeData.Instance.TypeText;
                       Assert.Equal(Poem.OrderBy(o => o), text.OrderBy(o => o));
                       Assert.Equal(text, TypeData.Instance.TypeInfo.Text);
                       Assert.Equal(0, TypeData.Instance.TypeInfo.ReTypes);
                       Assert.NotEqual(hash, TypeData.Instance.TypeInfo.HashCode);
                   });
        }

        [Fact]
        public void PunctuationReplacedOnlyWhenOn()
        {
            // ASCII comma, double quotes and exclamation mark. They stay as they are while
            // IsReplace is false, as the constructor sets it.
            const string text = "他说,\"你好\"!";
            TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "5", Title = "标点", Aritle = text });
            Assert.Equal(text, TypeData.Instance.TypeText);
            GlobalModel.Instance.Config.IsReplace = true;
            TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = "5", Title = "标点", Aritle = text });
            // With IsReplace on, each becomes its full-width form, and the two quotes become an
            // opening and a closing mark.
            Assert.Equal("他说，“你好”！", TypeData.Instance.TypeText);
            Assert.Equal(TypeState.WaitType, TypeData.Instance.TypeState);
        }

        /// <summary>
        /// Records every index passed to the coloured SetWordStyle overload. The engine's marking
        /// of wrong characters is read back from here, and ResetVisual clears the list.
        /// </summary>
        public class FakeVisual : ISeeVisual
        {
            public List<int> Wrong = new List<int>();

            public void SetWordStyle(int start, int length) { }

            public void SetWordStyle(int start, int length, Color bgColor, Color fColor)
            {
                Wrong.AddRange(Enumerable.Range(start, length));
            }

            public void SetWordStyleNotAutoScroll(int start, int length, Color bgColor, Color fColor) { }
            /// <summary>
            /// Returns the engine's current text, since this view keeps no text of its own.
            /// </summary>
            public string GetText() { return TypeData.Instance.TypeText; }
            public void ScrollToCaret() { }
            public Size GetClientSize() { return new Size(400, 200); }
            public Point GetPositionFromCharIndex(int index) { return Point.Empty; }
            public int GetSelectionStart() { return 0; }
            public int GetLineFromCharIndex(int index) { return 0; }
            public void ResetVisual() { Wrong.Clear(); }
            public void ScrollTo(int index) { }
            public void ShowCurrentCode(int start, int length) { }
        }

        public class FakeSendView : ISendTextView
        {
            public event EventHandler<UIEventArgs<SendTextEnum>> UICommand;
            public void SetEntity(IArticleEntity entity) { }
            public void SetState(ArticleSendEnum state) { }
        }

        /// <summary>
        /// The main window as the presenter sees it. Command raises the view's UICommand, and most
        /// other members are no-ops or fixed answers.
        /// </summary>
        public class FakeView : IMainFormView
        {
            public FakeVisual Visual = new FakeVisual();

            public event EventHandler<UIEventArgs<MainFormEnum>> UICommand;

            public void Command(MainFormEnum type, params object[] args)
            {
                // An empty argument list is passed as null, not as an empty array.
                UICommand(this, new UIEventArgs<MainFormEnum> { CommandType = type, CommandArgs = args.Length == 0 ? null : args });
            }

            public void Press(Keys key)
            {
                Command(MainFormEnum.ShortKey, key, new KeyEventArgs(key));
            }

            public ISendTextView SendTextView { get; set; } = new FakeSendView();
            public void ShowMessage(string msg) { }
            public void SetWindowState(DalneTo.View.WindowState state) { }
            public void ShowFirstForm() { }
            public void ModifyDisplayName(string login) { }
            public IntPtr GetTypeHandle() { return IntPtr.Zero; }
            public IntPtr GetFormHandle() { return IntPtr.Zero; }
            public ISeeVisual GetTypeControl() { return Visual; }
            public void SetSourceModel(TypeSourceModel sourceModel) { }
            public void ActiveTypeArea() { }
            public void SetTopValue() { }
            public void SetTopPerValue() { }
            public void SetCurrentTypeTime(string time) { }
            public decimal GetTypeFlag() { return 0; }
            public void ShowGroupList() { }
            public void ClickSubBtn() { }
            public void ClickReplaceBtn() { }
            public void ClickPauseBtn() { }
            public void ClickLimitBtn() { }
            public double GetCurrentTypeLength() { return 1; }
            public string GetModuleName() { return "Tests.dll"; }
            public void CloseForm() { }
            /// <summary>
            /// The overload with buttons always answers Cancel.
            /// </summary>
            public DialogResult ShowMessage(string str, string caption, MessageBoxButtons buttons) { return DialogResult.Cancel; }
            public void ShowScoreForm() { }
            public void ShowMatchInfo(MatchActionArgs matchActionArgs) { }
            public void ShowLogin() { }
            public double PerSpeed;
            /// <summary>
            /// Keeps the average line value so tests can read what the presenter last showed.
            /// </summary>
            public void SetPerSpeedLine(double result) { PerSpeed = result; }
            public void SetCurrentSpeed(double speed, double jj, double mc) { }
            public string GetSelText() { return ""; }
            public void ShowCurrentCode() { }
        }
    }
}
