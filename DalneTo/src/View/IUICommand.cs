/*
 * Generic contract for a view that reports user actions as UIEventArgs of T. IUpdateFormView uses
 * it.
 */
using System;

namespace DalneTo.View
{
    public interface IUICommand<T>
    {
        event EventHandler<UIEventArgs<T>> UICommand;
    } 
}
