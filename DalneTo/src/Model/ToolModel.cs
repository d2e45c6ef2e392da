/*
 * Small shared helpers: the MD5 of a text (lower-case hex of its UTF-8 bytes), an article's hash
 * and the article length as shown.
 */
using System.Security.Cryptography;
using System.Text;

namespace DalneTo.Model
{
    /// <summary>
    /// 工具
    /// </summary>
    public class ToolModel
    {
        public static ToolModel Instance { get; set; }

        static ToolModel()
        {
            Instance = new ToolModel();
        }

        /// <summary>
        /// MD5值
        /// </summary>
        public string GetMd5Code(string str)
        {
            using (var md5 = MD5.Create())
            {
                var builder = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? "")))
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// 文章标识
        /// </summary>
        public string GetArticleHash(string article)
        {
            return GetMd5Code(article);
        }

        /// <summary>
        /// 文章字数
        /// </summary>
        public string GetArticleCount(int count)
        {
            return count.ToString();
        }
    }
}
