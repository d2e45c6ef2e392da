/*
 * Drives article sending in two ways: end to end through the presenter, and directly on the
 * models. A recording ITyArticleView lets the tests fire window commands at TyArticlePresenter and
 * read back what it shows. Shortcut keys go through the main view that EngineTests keeps in a
 * private static field. Segments sent through the presenter are read from
 * TypeData.Instance.TypeText, and segments from a model driven directly are captured from its
 * ArticleSendCommand event. Every test relies on the constructor finishing first: shared start-up,
 * presenter init, then a wait until the single-config list has been shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DalneTo.Data;
using DalneTo.Interface;
using DalneTo.Model;
using DalneTo.Model.SendArticleBusiness;
using DalneTo.Presenter;
using DalneTo.View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Article sending: the article window's presenter over the shared start-up of
    /// EngineTests (working folder, databases, main presenter), and the two ways of cutting.
    /// </summary>
    public class ArticleTests
    {
        private readonly ArticleView view = new ArticleView();
        private readonly TyArticlePresenter presenter;

        /// <summary>
        /// Each test gets a fresh presenter while the EngineTests start-up is shared. The test
        /// blocks for up to 30 seconds on Loaded, which only InitSingleConfig sets.
        /// </summary>
        public ArticleTests()
        {
            new EngineTests();
            presenter = new TyArticlePresenter(view);
            presenter.PresenterInit();
            Assert.True(view.Loaded.WaitOne(30000));
            // Inserted is an auto-reset event and may already have been signalled by a my-article
            // list shown during init. Clearing it makes a later WaitOne wait for the test's own
            // import instead.
            view.Inserted.Reset();
        }

        private static EngineTests.FakeView MainView
        {
            // The field is static, hence GetValue(null). The cast throws if a different view type
            // is stored there.
            get { return (EngineTests.FakeView)typeof(EngineTests).GetField("_view", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        private static void Key(Keys key)
        {
            // The code argument drops the modifier bits while KeyEventArgs keeps them, so
            // Control|P arrives as code P with Control set.
            MainView.Command(MainFormEnum.ShortKey, key & Keys.KeyCode, new KeyEventArgs(key));
        }

        [Fact]
        public void Start_SendsSegmentsToTheTypeArea_KeysMove_StopEnds()
        {
            Assert.Contains(view.Collect, o => o.articleTitle == "岳阳楼记");
            view.Command(TyArticleEnum.SetArticle, new _Type_Collection_Article { articleTitle = "测试", article = "一二三四五六七" });
            // Seven characters cut three at a time give 一二三, 四五六 and 七. Start closes the article
            // window and puts the first segment straight into the type area.
            view.Command(TyArticleEnum.Start, 1, new _Type_ArticleSingle_Info { ConfigName = "测试", ArticleStyle = 1, PerCount = 3 });
            Assert.Null(view.Error);
            Assert.True(view.Closed);
            Assert.Equal("一二三", TypeData.Instance.TypeText);
            Key(Keys.F6);
            Assert.Equal("四五六", TypeData.Instance.TypeText);
            Key(Keys.Control | Keys.P);
            Assert.Equal("一二三", TypeData.Instance.TypeText);
            Key(Keys.Control | Keys.N);
            Assert.Equal("四五六", TypeData.Instance.TypeText);
            Key(Keys.Control | Keys.N);
            Assert.Equal("七", TypeData.Instance.TypeText);
            Key(Keys.Control | Keys.N);   // the end of the text: stays on the last segment
            Assert.Equal("七", TypeData.Instance.TypeText);

            // The stop is raised by reading the delegate behind FakeSendView's UICommand event
            // through reflection and invoking it as that window would. A cleared TyArticleModel
            // shows that sending ended.
            var stop = (EventHandler<UIEventArgs<SendTextEnum>>)typeof(EngineTests.FakeSendView)
                .GetField("UICommand", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MainView.SendTextView);
            stop(MainView.SendTextView, new UIEventArgs<SendTextEnum> { CommandType = SendTextEnum.StopSendText });
            Assert.Null(GlobalModel.Instance.TyArticleModel);
        }

        [Fact]
        public void SingleConfig_CutsTheChosenRangeFromItsStartSegment()
        {
            var model = new TySingleArticleModel();
            // Characters 2 to 9 of the ten are 二三四五六七八九. In threes they give 二三四, 五六七 and 八九,
            // numbered from StartDuanhao 3, so the last segment is 5.
            var seen = Start(model, new _Type_ArticleSingle_Info
                {
                    ArticleStyle = 0, ArticleStyleStart = 2, ArticleStyleEnd = 9,
                    TypeStyle = 1, PerCountStyle = 0, PerCount = 3, StartDuanhao = 3
                }, "一二三四五六七八九十");
            // SetArticle sends nothing to the recorder, and the first Next produces segment 3, so
            // eight calls give eight entries.
            model.Next();
            model.Next();
            model.Pre();
            model.Next();
            model.Next();   // a new segment after going back leaves the stored ones as they were
            model.Pre();
            model.Next();
            model.Next();   // the end of the text: stays on the last segment
            Assert.Equal(new[] { "3:二三四", "4:五六七", "3:二三四", "4:五六七", "5:八九", "4:五六七", "5:八九", "5:八九" }, seen);
        }

        [Fact]
        public void MultiConfig_GoingOnAfterPreviousKeepsEarlierSegments()
        {
            var model = new TyMultiArticleModel();
            // ABCDEFG in twos gives AB, CD, EF and G, numbered from 1; only the first three are
            // reached here.
            var seen = Start(model, new _Type_ArticleSingle_Info { ArticleStyle = 1, PerCount = 2 }, "ABCDEFG");
            model.Next();
            model.Next();
            model.Pre();
            model.Next();
            model.Next();
            model.Pre();
            Assert.Equal(new[] { "1:AB", "2:CD", "1:AB", "2:CD", "3:EF", "2:CD" }, seen);
        }

        [Fact]
        public void InsertMyArticle_ImportsATextFileOnce()
        {
            // A GUID in the name keeps the title unique, and appending the path to the text makes
            // each run's content differ too.
            var file = Path.Combine(GlobalModel.Instance.WorkingPath, "我的文章" + Guid.NewGuid().ToString("N") + ".txt");
            // The file is written with CRLF, and the imported article is expected with the line
            // break removed, the two lines joined.
            File.WriteAllText(file, "第一行\r\n第二行" + file, Encoding.GetEncoding("GB18030"));
            presenter.InsertMyAriticle(new[] { file });
            Assert.True(view.Inserted.WaitOne(10000));
            var article = Assert.Single(view.Mine);
            Assert.Equal(Path.GetFileNameWithoutExtension(file), article.title);
            Assert.Equal("第一行第二行" + file, article.article);

            // Rewriting the same file with LF only and importing again must add nothing: the shown
            // list comes back empty and the table still holds one row with that title.
            File.WriteAllText(file, "第一行\n第二行" + file, Encoding.GetEncoding("GB18030"));
            presenter.InsertMyAriticle(new[] { file });
            Assert.True(view.Inserted.WaitOne(10000));
            Assert.Empty(view.Mine);
            Assert.Single(new DalneTo.BLL._Type_My_Article().GetModelList("title='" + article.title + "'"));
        }

        /// <summary>
        /// Subscribes before SetConfig and SetArticle so no sent segment is missed, and records
        /// each one as DuanHao:CurrentText, for example 3:二三四.
        /// </summary>
        private static List<string> Start(TyArticleModelBase model, _Type_ArticleSingle_Info config, string text)
        {
            var seen = new List<string>();
            model.ArticleSendCommand += (s, e) =>
                seen.Add(((IArticleEntity)e.CommandArgs).DuanHao + ":" + ((IArticleEntity)e.CommandArgs).CurrentText);
            config.Title = "测试";
            model.SetConfig(config);
            model.SetArticle(new _Type_Collection_Article { article = text, articleTitle = "测试" });
            return seen;
        }

        /// <summary>
        /// Records what the presenter pushes to the window, and Loaded and Inserted let tests wait
        /// for its asynchronous calls. Command raises UICommand as if the user had acted, which
        /// throws a NullReferenceException if nothing has subscribed.
        /// </summary>
        private class ArticleView : ITyArticleView
        {
            public readonly AutoResetEvent Loaded = new AutoResetEvent(false);
            public readonly AutoResetEvent Inserted = new AutoResetEvent(false);
            public List<_Type_Collection_Article> Collect;
            public List<_Type_My_Article> Mine;
            public bool Closed;
            public string Error;

            public event EventHandler<UICommandEventArgs<TyArticleEnum>> UICommand;

            public void Command(TyArticleEnum type, params object[] args)
            {
                UICommand(this, new UICommandEventArgs<TyArticleEnum> { Type = type, CommandArgs = args });
            }

            public void SetFormInfo(FormBaseInfo info) { }
            public void SetCollectArticle(List<_Type_Collection_Article> collectList) { Collect = collectList; }
            public void ShowError(string message) { Error = message; }
            public void InitSingleConfig(List<_Type_ArticleSingle_Info> singleInfos) { Loaded.Set(); }
            public void SetArticle(_Type_Collection_Article getArticle) { }
            public void SetMyArticle(List<_Type_My_Article> myArticles) { Mine = myArticles; Inserted.Set(); }
            public void Close() { Closed = true; }
        }
    }
}
