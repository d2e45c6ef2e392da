/*
 * Generic view contract whose UICommand carries UICommandEventArgs, not the UIEventArgs used by
 * IUICommand.
 */
using System;

namespace DalneTo.View
{
    public interface IModelMethod<TType>
    {
        event EventHandler<UICommandEventArgs<TType>> UICommand;
    }
}
