/*
 * Enumerations for remote commands, executable commands, log categories and update message kinds.
 * ExcuteCommander is narrower than Commander and keeps only Null and Shutdown.
 */
using TSF;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Interface;
using DalneTo.Model;

namespace DalneTo.Model
{      
    public enum Commander
    {
        Showuser,
        Display,
        Setitem,
        Shutdown
    }

    public enum ExcuteCommander
    {
        Null, 
        Shutdown
    }

    public enum LogType
    {
        ClipboardError,
        ConfigError,
        Error,
        Info,
        ServiceError,
        TimeServiceError
    }

    public enum UpdateType
    {
        Msg,
        Update,
        Notice
    }
}
