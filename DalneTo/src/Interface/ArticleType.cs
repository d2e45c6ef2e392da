/*
 * Kinds of text the current article can be switched to. ChangeArticleType carries one of these
 * values.
 */
namespace DalneTo.Interface
{
    // 改变当前文章内容为输入类型
    public enum ArticleType
    {
        单字, 文章, 字母, 英文, 数字, 赛文
    }
}
