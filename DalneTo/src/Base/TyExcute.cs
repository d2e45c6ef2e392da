/*
 * Base for work run on a background thread: Asyn marks the state Doing and starts the overridable
 * Do on a new background thread. State changes raise ChangeCommonState, and subclasses report
 * results through RaiseAsynCompleted; both events fire on whichever thread sets the state or
 * raises them. Dispose detaches all handlers.
 */
using System;
using System.Threading;

namespace DalneTo.Base
{
    /// <summary>
    /// 线程执行的异步任务基类
    /// </summary>
    public abstract class TyExcute<T> : IDisposable
    {
        /// <summary>
        /// Starts as Normal, so the first Asyn call is never blocked.
        /// </summary>
        private CommonState _commonState = CommonState.Normal;

        public CommonState CommonState
        {
            get { return _commonState; }
            set
            {
                // Assigning the current value again raises no event.
                if (_commonState == value) return;
                _commonState = value;
                OnChangeCommonState(new TyEventArgs<CommonState>(value));
            }
        }

        public Exception Exception { get; set; }

        public Thread Thread { get; set; }

        public virtual void Asyn()
        {
            // Subclasses must move CommonState away from Doing when their work ends, or later Asyn
            // calls return without starting anything.
            if (CommonState == CommonState.Doing) return;
            CommonState = CommonState.Doing;
            // IsBackground lets the process exit without waiting for this thread.
            Thread = new Thread(Do) { IsBackground = true };
            Thread.Start();
        }

        protected virtual void Do()
        {
        }

        public event EventHandler<TyEventArgs<CommonState>> ChangeCommonState;
        protected virtual void OnChangeCommonState(TyEventArgs<CommonState> e)
        {
            EventHandler<TyEventArgs<CommonState>> handler = ChangeCommonState;
            if (handler != null) handler(this, e);
        }

        public event EventHandler<TyEventArgs<T>> AsynCompleted;
        public void RaiseAsynCompleted(TyEventArgs<T> e)
        {
            EventHandler<TyEventArgs<T>> handler = AsynCompleted;
            if (handler != null) handler(this, e);
        }

        public virtual void Dispose()
        {
            // Clearing both events stops later state changes and completions from reaching old
            // subscribers; this method does not stop Thread.
            ChangeCommonState = null;
            AsynCompleted = null;
        }
    }
}
