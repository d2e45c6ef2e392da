/*
 * Event argument carrying a result of type T and an optional exception, both set only through the
 * constructors, plus a freely settable message; the countdown and background task events use it.
 */
using System;

namespace DalneTo.Base
{
    /// <summary>
    /// 带结果与异常的事件参数
    /// </summary>
    public class TyEventArgs<T> : EventArgs
    {
        public T Result { get; private set; }

        public Exception Exception { get; private set; }

        public string Message { get; set; }

        public TyEventArgs(T result)
            : this(result, null)
        {
        }

        public TyEventArgs(T result, Exception exception)
        {
            Result = result;
            Exception = exception;
        }
    }
}
