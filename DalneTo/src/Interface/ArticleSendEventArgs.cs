/*
 * Event data carrying an article send state, a message, an error message and arbitrary command
 * arguments.
 */
using System;

namespace DalneTo.Interface
{
    public class ArticleSendEventArgs:EventArgs
    {
        public ArticleSendEnum State { set; get; }
        public string Msg { set; get; }

        public string ErrMsg { set; get; }
        
        public object CommandArgs { get; set; }
    }
}
