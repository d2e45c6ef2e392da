/*
 * Contract for a step that takes a string and returns the replaced text.
 */
namespace DalneTo.Interface
{
    public interface ITextReplace
    {
        string ReplaceText(string str);
    }
}
