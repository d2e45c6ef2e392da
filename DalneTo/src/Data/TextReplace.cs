/*
 * Converts punctuation to suit the article type given by the injected IArticleType. For 文章, each
 * half-width mark becomes the full-width mark at the same index, and the first two straight quotes
 * of each kind become curly opening and closing quotes. For 英文, the mapping runs the other way and
 * quotes are left alone. TypeData.Instance.TypeState is set to Waiting before the work and
 * WaitType after it. On an exception, the error is logged, the state stays Waiting, and the partly
 * converted string is returned.
 */
using System;
using System.Linq;
using DalneTo.Interface;
using DalneTo.Model;

namespace DalneTo.Data
{
    public class TextReplace : ITextReplace
    {
        /// <summary>
        /// The two strings are parallel tables: character i of one pairs with character i of the
        /// other, so they must stay the same length and order. The semicolon appears at two
        /// positions, and both pair identically.
        /// </summary>
        private const string sourceBd = "，。；！（）？—；：《》";
        private const string targetBd = ",.;!()?-;:<>";
        protected IArticleType ArticleType { get; set; }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="type">文章类型</param>
        public TextReplace( IArticleType type)
        {
           

            ArticleType = type;
        }


        /// <summary>
        /// 只替换标点符号
        /// </summary>
        public string ReplaceText(string str)
        {
          
            try
            {
                TypeData.Instance.TypeState = TypeState.Waiting;//表示正在替换或者正在其他的。
                if (ArticleType.ArticleType == DalneTo.Interface.ArticleType.文章)
                {
                    for (int i = 0; i < targetBd.Length; i++)
                    {
                        char x = targetBd[i];
                        str = str.Replace(x, sourceBd[i]);//替换错误的全角，
                    }
                    // Only the first two occurrences become a pair. In a"b"c"d, only the first two
                    // quotes change.
                    str = ReplaceBd(str, '\'', '‘', '’');
                    str = ReplaceBd(str, '"', '“', '”');
                }
                else if (ArticleType.ArticleType == DalneTo.Interface.ArticleType.英文)//英文就和文章的相反过来
                {
                    for (int i = 0; i < sourceBd.Length; i++)
                    {
                        char x = sourceBd[i];
                        str = str.Replace(x, targetBd[i]);//替换，
                    }
                }

                TypeData.Instance.TypeState = TypeState.WaitType;//以后就应该是要打字了
            }
            catch (Exception e)
            {

                LogModel.Instance.WriteLog(LogType.Error, e,"替换时产生了错误");
            }
            return str;
        }

        private string ReplaceBd(string str, char c, char tC, char pC)
        {
            // Edits a char array copy, so the input string is unchanged. With fewer than two
            // occurrences, the result equals the input.
            char[] a = str.ToCharArray();
            //先查找是否有这个符号
            if (str.Contains(c.ToString()))
            {
             
                int firstIndex = str.IndexOf(c);
                //找到了这个符号
                if (firstIndex >= 0)
                {
                    int second = str.IndexOf(c, firstIndex + 1);
                    //找到第二个符号
                    if (second >= 0 && second!=firstIndex)
                    {
                        a[firstIndex] = tC;
                        a[second] = pC;
                    }
                }
               
            }
            return new string(a);
        }
    }
}
