/*
 * Contract for moving through an article with Next, Pre and Current. The config type is limited to
 * IArticleConfig. Callers set the article and config, follow ArticleSendEnum, listen to
 * ArticleSendCommand, and dispose the model when done.
 */
using System;

namespace DalneTo.Interface
{
    public interface ITyArticleModel<TConfig>:IDisposable where TConfig : IArticleConfig
    {
        void Next();

        void Pre();

        string Current();

        IArticleEntity CurrentEntity { get; set; }

        TConfig CurrentConfig { get; set; }

        void SetConfig(TConfig articleConfig);

        IArticle Article { get; set; }

        void SetArticle(IArticle article);

        ArticleSendEnum ArticleSendEnum { get; set; }

        event EventHandler<ArticleSendEventArgs> ArticleSendCommand;

    }
}
