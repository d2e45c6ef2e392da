/*
 * Drives the article-sending view. CollectArticleModel loads the collected articles and the user's
 * own articles, and the user picks one of them. On Start, the chosen article and its send
 * configuration go to a single- or multi-article model stored in GlobalModel, and the view closes.
 * The loading model is created and started in PresenterInit, and its results arrive through
 * AsynCompleted and InsertCompleted. The selected article and the config live in
 * TyArticleViewEntity between commands, so SetArticle must come before Start.
 */
using System;
using System.Collections.Generic;
using DalneTo.Base;
using DalneTo.Common.Net;
using DalneTo.Entity.RequestEntity;
using DalneTo.Interface;
using DalneTo.Model;
using DalneTo.Model.Login;
using DalneTo.View;
using DalneTo.Entity.RespondEntity;
using DalneTo.Model.SendArticleBusiness;

namespace DalneTo.Presenter
{
    /// <summary>
    /// 文章功能presenter
    /// </summary>
    public class TyArticlePresenter : ViewPresenterBase<ITyArticleView>
    {
        /// <summary>
        /// 采集类获取文章的数据模型
        /// </summary>
        private CollectArticleModel CollectArticleModel
        {
            get;
            set;
        }

        /// <summary>
        /// 界面的实体数据类型
        /// </summary>
        private TyArticleViewEntity TyArticleViewEntity
        {
            get;
            set;
        }

        public TyArticlePresenter(ITyArticleView view)
            : base(view)
        {
            // Created here so SetArticle can store into it; its Article stays null until a
            // SetArticle command arrives.
            TyArticleViewEntity = new TyArticleViewEntity();
        }

        public override void PresenterInit()
        {
            // The model is created here rather than in the constructor, so InsertMyAriticle needs
            // PresenterInit to have run first.
            CollectArticleModel = new CollectArticleModel();
            CollectArticleModel.AsynCompleted += ArticleModel_AsynCompleted;
            CollectArticleModel.InsertCompleted += CollectArticleModel_InsertCompleted;
            // Both handlers are attached before Asyn starts, so no completion can be missed.
            CollectArticleModel.Asyn();
        }

        void CollectArticleModel_InsertCompleted(object sender, DalneTo.Base.TyEventArgs<List<Model._Type_My_Article>> e)
        {
            // View is null after Dispose, so results that arrive then are dropped.
            if (View == null)
            {
                return;
            }
            View.SetMyArticle(e.Result);
        }

        void ArticleModel_AsynCompleted(object sender, TyEventArgs<List<Model._Type_Collection_Article>> e)
        {
            if (View != null)
            {
                // On success the collected list comes from the event, while the own-article list
                // and the single-article configs are read from the model; on failure only the
                // message is shown.
                if (e.Exception == null)
                {
                    View.SetCollectArticle(e.Result);
                    View.SetMyArticle(CollectArticleModel.MyArticleList);
                    View.InitSingleConfig(CollectArticleModel.GetSingleInfos());
                }
                else
                {
                    View.ShowError(e.Exception.Message);
                }
            }
        }

        protected override void OnViewChanged(ITyArticleView newview, ITyArticleView oldview)
        {
            if (oldview != null)
            {
                oldview.UICommand -= newview_UICommand;
            }
            if (newview != null)
            {
                newview.UICommand += newview_UICommand;
            }
        }

        void newview_UICommand(object sender, UICommandEventArgs<TyArticleEnum> e)
        {
            #region 委托
            switch (e.Type)
            {
                #region 开始发送文章
                case TyArticleEnum.Start:
                    try
                    {
                        // Expects an int type (0 for single, 1 for multi) and an IArticleConfig;
                        // wrong argument types throw on the cast and are shown by the catch below.
                        if (e.ArgsCount < 2)
                        {
                            if (View != null)
                                View.ShowError("参数空异常");
                            return;
                        }

                        int configType = (int)e.CommandArgs[0];
                        IArticleConfig config = (IArticleConfig)e.CommandArgs[1];
                        if (config == null)
                        {
                            return;
                        }

                        //记录类型
                        switch (configType)
                        {
                            // Any other type value leaves GlobalModel's existing TyArticleModel in
                            // place.
                            case 0://单图文
                                GlobalModel.Instance.TyArticleModel = new TySingleArticleModel();
                                break;
                            case 1://多图文
                                GlobalModel.Instance.TyArticleModel = new TyMultiArticleModel();
                                break;

                        }

                        //保存参数设置
                        TyArticleViewEntity.ArticleConfig = config;
                        // Copies the selected article's title into the passed-in config object;
                        // without an earlier SetArticle, Article is null and the resulting
                        // exception is shown as an error.
                        TyArticleViewEntity.ArticleConfig.Title = TyArticleViewEntity.Article.articleTitle;
                        GlobalModel.Instance.TyArticleModel.SetConfig(TyArticleViewEntity.ArticleConfig);
                        GlobalModel.Instance.TyArticleModel.SetArticle(TyArticleViewEntity.Article);
                        // 关闭当前窗体
                        GlobalModel.Instance.TyArticleModel.Next();
                        View.Close();
                    }
                    catch (Exception ex)
                    {
                        if (View != null)
                            View.ShowError(ex.Message);
                    }
                    break;
                #endregion
                #region 设置文章模型信息
                case TyArticleEnum.SetArticle:
                    // With one argument it takes a collected article; with two or more it takes an
                    // own article from the second argument and ignores the first. An own article
                    // is copied into a collected-article object, mapping title to articleTitle and
                    // hashcode to hashCode.
                    if (e.ArgsCount >= 1)
                    {
                        if (e.ArgsCount == 1)
                        {
                            _Type_Collection_Article articleModel = e.CommandArgs[0] as _Type_Collection_Article;
                            if (articleModel != null)
                            {
                                if (View != null)
                                {
                                    View.SetArticle(articleModel);
                                    TyArticleViewEntity.Article = articleModel;
                                }
                            }
                        }
                        else
                        {
                            // In this branch the view is called without a null check, unlike the
                            // single-argument branch.
                            _Type_My_Article articleModel = e.CommandArgs[1] as _Type_My_Article;
                            if (articleModel != null)
                            {
                                _Type_Collection_Article collectionArticle = new _Type_Collection_Article
                                    {
                                        id = articleModel.id,
                                        article = articleModel.article,
                                        articleTitle = articleModel.title,
                                        hashCode = articleModel.hashcode,
                                        insertDate = articleModel.insertDate
                                    };
                                View.SetArticle(collectionArticle);
                                TyArticleViewEntity.Article = collectionArticle;
                            }
                        }
                    }
                    break;
                #endregion
            }
            #endregion

        }

        /// <summary>
        /// Disposes the loading model only if PresenterInit created it.
        /// </summary>
        protected override void OnDispose()
        {
            if (CollectArticleModel != null)
            {
                CollectArticleModel.Dispose();
            }
        }

        /// <summary>
        /// 插入文章数据
        /// </summary>
        /// <param name="filename"></param>
        public void InsertMyAriticle(string[] filename)
        {
            // Passes the file paths to the model; the updated own-article list comes back through
            // InsertCompleted.
            CollectArticleModel.Insert(filename);
        }
    }
}
