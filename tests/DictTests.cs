/*
 * Tests the dictionary manager through its presenter and a recording view, and tests the DicManage
 * model that codes text. The constructor runs the shared setup only once per process. That setup
 * makes a temporary working folder, the log and the SQLite database, and waits for the database to
 * finish creating in the background. After that, each test instance gets a new presenter bound to
 * its own DicView. Import writes a small code table, hands it to the presenter and polls until the
 * import settles. Show raises a view command and blocks until SetDicItems signals. Load makes a
 * new import the default dictionary and waits for DicManage to cache it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.DBUtility;
using DalneTo.Model;
using DalneTo.Model.DicManage;
using DalneTo.Presenter;
using DalneTo.View;
using Xunit;

namespace Tests
{
    public class DictTests
    {
        /// <summary>
        /// 记录词库窗口收到的内容
        /// </summary>
        class DicView : IDicManageView
        {
            public List<_Dic_List> Dics;
            public DataTable Items;
            public string Message;
            /// <summary>
            /// Auto-reset, so each SetDicItems call releases one waiter. Show resets it before
            /// raising, so a signal left over from an earlier command cannot satisfy the next wait.
            /// </summary>
            public readonly AutoResetEvent ItemsSet = new AutoResetEvent(false);

            public event EventHandler<UIEventArgs<DicFormEnum>> UICommand;

            public void Raise(DicFormEnum type, params object[] args)
            {
                // The event only has a handler once the presenter has subscribed. With no handler
                // the field is null and this call throws.
                UICommand(this, new UIEventArgs<DicFormEnum> { CommandType = type, CommandArgs = args });
            }

            public void ShowMessage(string message) { Message = message; }
            public void SetDic(List<_Dic_List> getModelList) { Dics = getModelList; }
            public void SetStatus(CommonState commonState) { }
            public void ShowWorkMsg(string info) { }
            public void SetSingleDic(_Dic_List item) { }
            public void SetDicItems(DataTable dataTable) { Items = dataTable; ItemsSet.Set(); }
            /// <summary>
            /// Every confirmation the presenter asks for is answered OK, so the action goes ahead
            /// without a prompt.
            /// </summary>
            public DialogResult Confirm(string content, string caption, MessageBoxButtons buttons) { return DialogResult.OK; }
        }

        /// <summary>
        /// Static and null-checked because xUnit builds a new test class instance for each test.
        /// The database setup therefore runs once, and every later instance shares the same folder
        /// and tables.
        /// </summary>
        static string dir;
        readonly DicView view = new DicView();
        readonly DicFromPresenter presenter;

        public DictTests()
        {
            if (dir == null)
            {
                dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                LogModel.Instance = new LogModel(dir);
                GlobalModel.Instance.WorkingPath = dir;
                var created = new ManualResetEvent(false);
                // Subscribed before Asyn starts, so a completion raised early is not missed. The
                // wait then allows up to 30 s.
                MainInitModel.Instance.SqliteModel.AsynCompleted += (s, e) => created.Set();
                MainInitModel.Instance.SqliteModel.Asyn();
                Assert.True(created.WaitOne(30000));
            }
            presenter = new DicFromPresenter(view);
            presenter.PresenterInit();
        }

        /// <summary>
        /// 导入一个以 \n 分行的小码表，返回列表中的新词库
        /// </summary>
        _Dic_List Import()
        {
            // A GUID suffix makes every imported table name unique within the shared database,
            // which lets the Single lookup find exactly this import.
            var name = "码表" + Guid.NewGuid().ToString("N");
            var file = Path.Combine(dir, name + ".txt");
            // Four lines hold five words, because the zg line carries two. This gives the five
            // rows the tests expect. UTF8Encoding(true) writes a byte order mark before the text.
            File.WriteAllText(file, "zgrm 中国人民\nzg 中国 种果\nrm 人民\nhh 很好\n", new UTF8Encoding(true));
            presenter.Insert(file);
            // Polls every 50 ms, at most 200 times (about 10 s), while the import is still Doing
            // or the presenter cannot yet close. The import state is then asserted, whatever it
            // is.
            for (int i = 0; i < 200 && (presenter.ImportDicState == CommonState.Doing || !presenter.CanClose()); i++)
            {
                Thread.Sleep(50);
            }
            Assert.Equal(CommonState.Success, presenter.ImportDicState);
            return view.Dics.Single(o => o.name == name);
        }

        DataTable Show(DicFormEnum type, object arg)
        {
            view.ItemsSet.Reset();
            view.Raise(type, arg);
            Assert.True(view.ItemsSet.WaitOne(5000));
            // Items can arrive before the search state leaves Doing, so this waits up to 100 × 20
            // ms (2 s) more before returning the table.
            for (int i = 0; i < 100 && presenter.SearchDicState == CommonState.Doing; i++)
            {
                Thread.Sleep(20);
            }
            return view.Items;
        }

        [Fact]
        public void Import_ListsDictionaryAndStoresEachWordOfEachLine()
        {
            var dic = Import();
            var items = Show(DicFormEnum.ShowDic, dic);
            // 1 + 2 + 1 + 1 words from the four lines gives 5 rows.
            Assert.Equal(5, items.Rows.Count);
            var second = items.Rows.Cast<DataRow>().Single(r => r["word"].ToString() == "种果");
            Assert.Equal("zg", second["code"]);
            // 种果 is the second word on the zg line, so its no column holds 2.
            Assert.Equal(2, second["no"]);
        }

        [Fact]
        public void Search_FindsByWordOnly()
        {
            // The dictionary is shown first so the later Search commands run against its table.
            Show(DicFormEnum.ShowDic, Import());
            var byWord = Show(DicFormEnum.Search, "人民");
            Assert.Equal("rm", byWord.Rows.Cast<DataRow>().Single()["code"]);
            // zg is a code, not a word, so a word-only search returns no rows.
            Assert.Equal(0, Show(DicFormEnum.Search, "zg").Rows.Count);
        }

        /// <summary>
        /// 以新导入的码表为默认词库，等它载入缓存
        /// </summary>
        DicManage Load()
        {
            // Both settings go on the shared config before DicManage is constructed.
            GlobalModel.Instance.Config.CodeTips = true;
            GlobalModel.Instance.Config.DefaultDicId = Import().id.ToString();
            var manage = new DicManage();
            // Polls up to 100 × 50 ms (5 s) and returns the model even if loading has not reached
            // Completed.
            for (int i = 0; i < 100 && manage.LoadState != CommonState.Completed; i++)
            {
                Thread.Sleep(50);
            }
            return manage;
        }

        [Fact]
        public void DefaultDictionary_CodesTextLongestWordFirst()
        {
            var manage = Load();
            List<WordClass> words = null;
            var done = new ManualResetEvent(false);
            manage.CalcCompleted += (s, e) => { words = e.Result; done.Set(); };
            manage.SetText("中国人民很好，中国");
            Assert.True(done.WaitOne(5000));
            // For 中国人民很好，中国 the positions are 中0 国1 人2 民3 很4 好5 ，6 中7 国8. At 0 the four-character
            // entry zgrm wins over 中国 and 人民. 很好 follows at 4, the comma at 6 gets no word, and 中国
            // at 7 takes zg.
            Assert.Equal(new[] { "0:中国人民:zgrm", "4:很好:hh", "7:中国:zg" },
                         words.OrderBy(o => o.Start).Select(o => o.Start + ":" + o.Word + ":" + o.Code).ToArray());
            // SearchText looks up one word and returns its entry, here rm for 人民.
            Assert.Equal("rm", manage.SearchText("人民").Code);
        }

        [Fact]
        public void TextChangedWhileCalculating_ResultKeptForItsOwnText()
        {
            var manage = Load();
            List<WordClass> words = null;
            var done = new AutoResetEvent(false);
            manage.CalcCompleted += (s, e) => { words = e.Result; done.Set(); };
            // 计算「中国人民」的中途，文本已换成「很好」
            manage.Text = "很好";
            // The private Calculation method is invoked through reflection with text that no
            // longer matches Text. The assertion below then expects the reported result to be the
            // one for the current text only.
            typeof(DicManage).GetMethod("Calculation", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manage, new object[] { "中国人民" });
            manage.SetText("很好");
            Assert.True(done.WaitOne(5000));
            Assert.Equal("很好:hh", words.Select(o => o.Word + ":" + o.Code).Single());
        }

        [Fact]
        public void NoDefaultDictionary_CalculatesAndSearchesNothing()
        {
            GlobalModel.Instance.Config.CodeTips = true;
            // An empty id leaves no default dictionary. CalcCompleted is still raised, and
            // SearchText returns null.
            GlobalModel.Instance.Config.DefaultDicId = "";
            var manage = new DicManage();
            var done = new ManualResetEvent(false);
            manage.CalcCompleted += (s, e) => done.Set();
            manage.SetText("中国人民");
            Assert.True(done.WaitOne(5000));
            Assert.Null(manage.SearchText("人民"));
        }

        [Fact]
        public void Search_FailingQueryIsShownAndNextSearchRuns()
        {
            // This entry names a table that does not exist, so the query fails and the message
            // shown must contain the table name.
            view.Raise(DicFormEnum.ShowDic, new _Dic_List { name = "缺表", dbName = "tbl_missing" });
            for (int i = 0; i < 100 && presenter.SearchDicState == CommonState.Doing; i++)
            {
                Thread.Sleep(20);
            }
            Assert.Contains("tbl_missing", view.Message);
            // The presenter still serves the next ShowDic after the failure and returns the five
            // imported rows.
            Assert.Equal(5, Show(DicFormEnum.ShowDic, Import()).Rows.Count);
        }

        [Fact]
        public void Delete_RemovesTableAndRow()
        {
            var dic = Import();
            view.Raise(DicFormEnum.DelDic, dic);
            Assert.Equal("删除成功！", view.Message);
            Assert.Null(MainInitModel.Instance.SqliteModel.DicList.GetModel(dic.id));
            // Counts sqlite_master entries with the table's name. SQLite returns COUNT(*) as a
            // 64-bit integer, hence 0L.
            Assert.Equal(0L, DicDbHelper.GetSingle("select count(*) from sqlite_master where name=@name", new SQLiteParameter("@name", dic.dbName)));
            Assert.DoesNotContain(view.Dics, o => o.id == dic.id);
        }
    }
}
