/*
 * Contract for applying a FormBaseInfo to a form. ITyArticleView inherits it.
 */
namespace DalneTo.View
{
    public interface ISetFormInfo
    {
        void SetFormInfo(FormBaseInfo info);
    }
}
