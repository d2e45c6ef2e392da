/*
 * A command value of type T with untyped arguments; ArgsCount gives 0 when CommandArgs is null.
 */
using System;

namespace DalneTo.View
{
    /// <summary>
    /// 视图命令参数
    /// </summary>
    public class UICommandEventArgs<T> : EventArgs
    {
        public T Type { get; set; }

        public object[] CommandArgs { get; set; }

        public int ArgsCount
        {
            get { return CommandArgs == null ? 0 : CommandArgs.Length; }
        }
    }
}
