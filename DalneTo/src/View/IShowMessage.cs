/*
 * Base view contract for a plain message. The main, login, match-info, update and user-info views
 * extend it.
 */
namespace DalneTo.View
{
    public interface IShowMessage
    {
        void ShowMessage(string msg);
    }
}
