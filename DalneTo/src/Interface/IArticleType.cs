/*
 * Holds the states of the sending loop and a contract for the current article type. The type can
 * be set directly or from a string, and changes are announced through ChangeArticleType.
 */
using System;

namespace DalneTo.Interface
{
    //主动发送的枚举状态
    public enum ArticleSendEnum
    {
        Wait, Doing, Exit, Pause
    }

    public interface IArticleType
    {
        ArticleType ArticleType { get; set; }

        void InitArticleType(string str);

        event EventHandler<DalneTo.Base.TyEventArgs<ArticleType>> ChangeArticleType;
    }
}
