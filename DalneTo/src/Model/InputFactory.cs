/*
 * Holds one shared factory, built by the static constructor, whose Create returns a fresh InputOpr
 * each time it is called.
 */
using DalneTo.Base;
using DalneTo.Data;

namespace DalneTo.Model
{
    public class InputFactory
    {
        public InputFactory()
        {

        }

        static InputFactory()
        {
            Instance = new InputFactory();
        }

        public static InputFactory Instance { get; set; }
        public IInputOpr Create()
        {
            return new InputOpr();
        }
    }
}
