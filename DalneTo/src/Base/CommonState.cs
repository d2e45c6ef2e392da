/*
 * Shared progress states reported by the login model and by the login, user-info and dictionary
 * views.
 */
namespace DalneTo.Base
{
    public enum CommonState
    {
        Normal,
        Doing,
        Pause,
        Completed,
        Success,
        Error,
        Wait
    }
}
