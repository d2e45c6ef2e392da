/*
 * The kind of text being typed, worked out from the text itself: Chinese without punctuation is
 * 单字, Chinese with punctuation 文章, digits 数字, Latin letters with spaces 英文 and without
 * them 字母. ChangeArticleType is raised when the kind changes.
 */
using System;
using System.Linq;
using DalneTo.Base;
using DalneTo.Interface;

namespace DalneTo.Data
{
    public class ArticleTypeModel : IArticleType
    {
        private const string Punctuation = "，。；！（）？—：《》、“”‘’,.;!()?:<>'\"";

        private ArticleType _articleType = ArticleType.文章;

        public ArticleType ArticleType
        {
            get { return _articleType; }
            set
            {
                if (_articleType == value) return;
                _articleType = value;
                var handler = ChangeArticleType;
                if (handler != null) handler(this, new TyEventArgs<ArticleType>(value));
            }
        }

        public void InitArticleType(string str)
        {
            str = str ?? "";
            if (str.Any(o => o >= '\u4e00' && o <= '\u9fa5'))
            {
                ArticleType = str.Any(o => Punctuation.IndexOf(o) >= 0) ? ArticleType.文章 : ArticleType.单字;
            }
            else if (str.Any(char.IsDigit) && !str.Any(char.IsLetter))
            {
                ArticleType = ArticleType.数字;
            }
            else
            {
                ArticleType = str.Trim().Contains(" ") ? ArticleType.英文 : ArticleType.字母;
            }
        }

        public event EventHandler<TyEventArgs<ArticleType>> ChangeArticleType;
    }
}
