/*
 * Holds the text-sending state with no logic of its own. It implements IArticleEntity, so code can
 * reach it through that interface, and every property can be set freely.
 */
using DalneTo.Interface;

namespace DalneTo.Entity
{
    /// <summary>
    /// 发文的当前状态：段号、已发字数和段数、当前段的文字
    /// </summary>
    public class ArticleEntity : IArticleEntity
    {
        public int DuanHao { get; set; }

        public int HasSendCount { get; set; }

        public int HasSendDuan { get; set; }

        public string HashCode { get; set; }

        public string Text { get; set; }

        public string CurrentText { get; set; }

        public string Title { get; set; }
    }
}
