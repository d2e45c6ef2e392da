/*
 * Pairs the chosen IArticle with its IArticleConfig; both are null until assigned.
 */
using DalneTo.Interface;

namespace DalneTo.View
{
    /// <summary>
    /// 文章界面选中的文章和发文设置
    /// </summary>
    public class TyArticleViewEntity
    {
        public IArticle Article { get; set; }

        public IArticleConfig ArticleConfig { get; set; }
    }
}
