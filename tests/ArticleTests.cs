using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using DalneTo.Interface;
using DalneTo.Model;
using DalneTo.Model.SendArticleBusiness;
using DalneTo.Presenter;
using DalneTo.View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Article sending: cutting an article by a config, moving through the segments, stop, and
    /// importing a text file as the user's own article.
    /// </summary>
    public class ArticleTests
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ArticleTests()
        {
            Directory.CreateDirectory(dir);
            TelsaLix.Instance = new TelsaLix(dir);
            GlobalModel.Instance.WorkingPath = dir;
        }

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

        [Fact]
        public void SingleConfig_CutsTheChosenRangeAndStaysOnTheLastSegment()
        {
            var model = new TySingleArticleModel();
            var seen = Start(model, new _Type_ArticleSingle_Info
                {
                    ArticleStyle = 0, ArticleStyleStart = 2, ArticleStyleEnd = 9,
                    TypeStyle = 1, PerCountStyle = 0, PerCount = 3, StartDuanhao = 3
                }, "一二三四五六七八九十");
            for (var i = 0; i < 4; i++)
                model.Next();
            Assert.Equal(new[] { "3:二三四", "4:五六七", "5:八九", "5:八九" }, seen);
        }

        [Fact]
        public void MultiConfig_NextPreviousAndNextAgain()
        {
            var model = new TyMultiArticleModel();
            var seen = Start(model, new _Type_ArticleSingle_Info { ArticleStyle = 1, PerCount = 2 }, "ABCDEFG");
            model.Next();
            model.Next();
            model.Pre();
            model.Next();
            model.Next();
            model.Pre();
            model.Next();
            model.Next();
            model.Next();
            Assert.Equal(new[] { "1:AB", "2:CD", "1:AB", "2:CD", "3:EF", "2:CD", "3:EF", "4:G", "4:G" }, seen);
        }

        [Fact]
        public void StopSendText_DisposesAndClearsTheArticleModel()
        {
            var model = new TyMultiArticleModel();
            var seen = Start(model, new _Type_ArticleSingle_Info { ArticleStyle = 1, PerCount = 2 }, "ABCDEFG");
            GlobalModel.Instance.TyArticleModel = model;
            model.Next();
            typeof(MainFormPresenter).GetMethod("SendTextView_UICommand", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new MainFormPresenter(null), new object[] { null, new UIEventArgs<SendTextEnum> { CommandType = SendTextEnum.StopSendText } });
            Assert.Null(GlobalModel.Instance.TyArticleModel);
            model.Next();
            Assert.Equal(new[] { "1:AB" }, seen);
        }

        [Fact]
        public void Insert_ImportsATextFileOnce()
        {
            // TODO database setup
            var file = Path.Combine(dir, "我的文章.txt");
            File.WriteAllText(file, "第一行\r\n第二行");
            var model = new CollectArticleModel();
            var done = new AutoResetEvent(false);
            List<_Type_My_Article> result = null;
            model.InsertCompleted += (s, e) => { result = e.Result; done.Set(); };
            model.Insert(new[] { file });
            Assert.True(done.WaitOne(10000));
            Assert.Equal("我的文章", Assert.Single(result).title);
            Assert.Equal("第一行第二行", result[0].article);

            File.WriteAllText(file, "第一行\n第二行");
            model.Insert(new[] { file });
            Assert.True(done.WaitOne(10000));
            Assert.Empty(result);
            Assert.Single(new DalneTo.BLL._Type_My_Article().GetModelList(""));
        }
    }
}
