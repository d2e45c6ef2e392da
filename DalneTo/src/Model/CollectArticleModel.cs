/*
 * Manages the article library. On construction it makes sure the built-in single-character list
 * and two default articles are in the collection table, matched by content hash so repeats are not
 * added. Asyn then loads the collection, the user's own articles and the single-info rows on a
 * background thread, and reports the collection list. Insert imports text files on another thread,
 * skipping blank files and ones whose hash is already stored, and reports the new articles through
 * InsertCompleted. Both background paths report failures through their events instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DalneTo.Base;
using DalneTo.BLL;
using DalneTo.Properties;

namespace DalneTo.Model
{
    /// <summary>
    /// 收集文章数据
    /// </summary>
    public class CollectArticleModel:TyExcute<List<_Type_Collection_Article>>
    {
        #region Properties

        protected BLL._Type_Collection_Article CollectModel { get; set; }
        protected BLL._Type_ArticleSingle_Info SingleInfoModel { get; set; }

        protected BLL._Type_My_Article MyArticle { get; set; }

        protected List<_Type_Collection_Article> CollectList { get; set; }

        public List<_Type_My_Article> MyArticleList { get; set; }

        protected List<_Type_ArticleSingle_Info> SingleInfos { get; set; }

        #endregion

        #region 构造函数

        public CollectArticleModel()
        {
            // Runs the seeding on construction, so creating this model reads and writes the
            // database on the calling thread.
            Init();
        }


        public void Init()
        {
            // CollectModel must be set before the seeding below. SingleInfoModel is assigned only
            // at the end, so Asyn relies on Init having run all the way through.
            CollectModel =
                MainInitModel.Instance.SqliteModel.GetTypeCollectionArticle();
            
            MyArticle = new BLL._Type_My_Article();
            //添加单字模式，方便用户跟单字
            var singleWords = Resources.DefaultSingleWords;
            // Hashing the text makes seeding repeatable: a second run finds the hash and adds
            // nothing.
            var hashCode = ToolModel.Instance.GetArticleHash(singleWords);
            if (!CollectModel.ExistsByHashcode(hashCode))
            {
                CollectModel.Add(new _Type_Collection_Article
                {
                    article = singleWords,
                    articleTitle = "常用单字前三千",
                    hashCode = hashCode,
                    insertDate = DateTime.Now,
                });
            }

            InitArticle();
            SingleInfoModel =
                MainInitModel.Instance.SqliteModel.GetTypeArticleSingleInfo();


        }

        private void InitArticle()
        {

            //默认添加两篇文章
            var articles = new Dictionary<string, string>
            {
                {"心的出口",Resources.心的出口 },
                {"岳阳楼记",Resources.岳阳楼记 },
            };
            foreach (var article in articles)
            {
                var hashCode = ToolModel.Instance.GetArticleHash(article.Value);
                if (!CollectModel.ExistsByHashcode(hashCode))
                {
                    CollectModel.Add(new _Type_Collection_Article
                    {
                        article = article.Value,
                        articleTitle = article.Key,
                        hashCode = hashCode,
                        insertDate = DateTime.Now,
                    });
                }
                    
            }
            
        }
        #endregion
        #region 数据相关

        public override void Asyn()
        {
            // Ignores calls while a load runs. A completed or failed load may be started again,
            // and it re-reads all three lists.
            if (CommonState == CommonState.Doing)
                return;
            CommonState = CommonState.Doing;
            Thread = new Thread(InnerAsyn);
            Thread.Start();
        }


        private void InnerAsyn()
        {
            try
            {
                CollectList =
                    CollectModel.GetModelList("");
                MyArticleList = MyArticle.GetModelList("");
                SingleInfos =
                    SingleInfoModel.GetModelList("");
                CommonState = CommonState.Completed;
                // Only the collection list travels in the event. The other two lists are read
                // through MyArticleList and GetSingleInfos.
                RaiseAsynCompleted(new TyEventArgs<List<_Type_Collection_Article>>(CollectList));
            }
            catch (Exception e)
            {
                CommonState = CommonState.Error;
                RaiseAsynCompleted(new TyEventArgs<List<_Type_Collection_Article>>(null, e));
            }
        }


        /// <summary>
        /// Stays null until a load has finished successfully.
        /// </summary>
        public List<_Type_ArticleSingle_Info> GetSingleInfos()
        {
            return SingleInfos;
        }

        public override void Dispose()
        {
            base.Dispose();
            try
            {
                // Any exception while stopping the thread or clearing subscribers is swallowed, so
                // this part of Dispose does not throw.
                if (Thread != null)
                    Thread.Abort();
                InsertCompleted = null;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// 添加文章
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public void Insert(string[] filename)
        {
            // Each call starts its own thread, so overlapping imports run independently and each
            // reports separately.
            var thread = new Thread(() =>
            {
                try
                {
                    var insertResults = new List<_Type_My_Article>();
                    foreach (var name in filename)
                    {
                        var content = CommonHelper.LoadFile(name);
                        // Line breaks are removed before hashing, so the same text with different
                        // line endings gives one hash. For example, "a\r\nb" and "a\nb" both
                        // become "ab".
                        content = content.Replace("\r\n", "");
                        content = content.Replace("\r", "");
                        content = content.Replace("\n", "");
                        // Files that are empty or only whitespace after this step are skipped
                        // without being reported.
                        if (string.IsNullOrWhiteSpace(content))
                        {
                            continue;
                        }
                        var fileTitle = Path.GetFileNameWithoutExtension(name);
                        var hashNo = ToolModel.Instance.GetArticleHash(content);
                        // Looks for an existing article with the same hash. Doubled quotes keep
                        // the value inside the SQL literal.
                        var results =
                            MyArticle.GetModelList("hashCode='" + (hashNo ?? "").Replace("'", "''") + "'");
                        if (results == null || results.Count == 0)
                        {
                            var collect = new _Type_My_Article
                            {
                                insertDate = DateTime.Now,
                                title = fileTitle,
                                article = content,
                                hashcode = hashNo
                            };
                            // Only articles whose add returns a positive count go into the
                            // reported list.
                            if (MyArticle.Add(collect) > 0)
                            {
                                insertResults.Add(collect);
                            }
                        }
                    }
                    // The event carries only the new articles, so an empty list means every file
                    // was blank or already present. If an exception occurs, the list built so far
                    // is dropped and null is reported with the exception.
                    OnInsertCompleted(new TyEventArgs<List<_Type_My_Article>>(insertResults));
                }
                catch (Exception e)
                {
                    Exception = e;
                    OnInsertCompleted(new TyEventArgs<List<_Type_My_Article>>(null, e));
                }
            });
            thread.Start();
        }

        public event EventHandler<TyEventArgs<List<_Type_My_Article>>> InsertCompleted;

        protected virtual void OnInsertCompleted(TyEventArgs<List<_Type_My_Article>> e)
        {
            // Copies the delegate first so a handler removed on another thread cannot turn it null
            // between the check and the call.
            var handler = InsertCompleted;
            if (handler != null) handler(this, e);
        }
    }
}
