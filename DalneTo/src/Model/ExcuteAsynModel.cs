/*
 * Runs a supplied function on a thread-pool thread through delegate BeginInvoke and reports the
 * outcome. ModelState moves from Wait to Doing at start, then to Completed or Error once the
 * callback reads the CommonResult, and each real change raises ChangeModelState.
 * ExcuteAsynCompleted then carries the result and any exception. Both events fire on the worker
 * thread, not on the caller's thread.
 */
using System;

using DalneTo.Base;
using DalneTo.Interface;

namespace DalneTo.Model
{
    /// <summary>
    /// 异步执行Model
    /// </summary>
    public class ExcuteAsynModel<TResult>:IDisposable
    {
        private Func<CommonResult<TResult>> _action;

        //Model状态
        public CommonState ModelState
        {
            get { return _modelState; }
            set 
            {
                // Setting the same state again raises no event, so listeners see each change only
                // once.
                if (_modelState != value)
                {
                    _modelState = value;

                    OnChangeModelState(new TyEventArgs<CommonState>(value, null));
                }
            }
        }
        private CommonState _modelState = CommonState.Wait;

        public ExcuteAsynModel(Func<CommonResult<TResult>> func)
        {
            this._action = func;
        }

        //执行异步
        public void Asyn()
        {
            if (_action != null)
            {
                // A start while a run is in progress is ignored; after Completed or Error the
                // function can run again.
                if (ModelState == CommonState.Doing)
                {
                    return;
                }
                ModelState = CommonState.Doing;
                //开始执行
                _action.BeginInvoke(CallBack, null);
            }
        }

        //回调函数
        private void CallBack(IAsyncResult ar)
        {
            if (ar.IsCompleted)
            {
                CommonResult<TResult> result;
                try
                {
                    result = _action.EndInvoke(ar);
                }
                catch (Exception exp)
                {
                    // A function that throws is reported like one that returns its exception.
                    result = new CommonResult<TResult>(default(TResult), new TyException(exp, exp.Message));
                }
                if (result.Exception != null)
                {
                    // Error is set before the completion event, so handlers already see the final
                    // state; Result is still passed on along with the exception.
                    ModelState = CommonState.Error;

                    //记录日志
                    LogModel.Instance.WriteLog(LogType.Error, result.Exception.Exception);

                    OnExcuteAsynCompleted(new TyEventArgs<TResult>(result.Result, result.Exception.Exception));
                }
                else
                {
                    ModelState = CommonState.Completed;
                    OnExcuteAsynCompleted(new TyEventArgs<TResult>(result.Result, null));
                }
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            //释放事件
            try
            {
                // Dropping all subscribers lets them be released; a run still in flight then
                // finishes without notifying anyone.
                ChangeModelState = null;
                ExcuteAsynCompleted = null;
            }
            catch (Exception exp)
            {
                LogModel.Instance.WriteLog(LogType.Error, exp);
            }
        }

        #region 事件
        //状态改变事件
        public event EventHandler<TyEventArgs<CommonState>> ChangeModelState;
        protected virtual void OnChangeModelState(TyEventArgs<CommonState> e)
        {
            // The local copy keeps a concurrent unsubscribe, such as Dispose, from nulling the
            // delegate between the check and the call.
            EventHandler<TyEventArgs<CommonState>> handler = ChangeModelState;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        //异步执行完成事件
        public event EventHandler<TyEventArgs<TResult>> ExcuteAsynCompleted;
        protected virtual void OnExcuteAsynCompleted(TyEventArgs<TResult> e)
        {
            EventHandler<TyEventArgs<TResult>> handler = ExcuteAsynCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
    }
}
