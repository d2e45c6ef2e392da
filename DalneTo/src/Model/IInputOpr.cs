/*
 * Contract for switching the input method by name and reading the current input language.
 */
namespace DalneTo.Model
{
    public interface IInputOpr
    {
        void SetInput(string name);

        string GetInputLang();
    }
}
