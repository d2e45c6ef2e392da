/*
 * Runs one login request on a background thread and reports its progress through events. Login
 * sets State to Doing and starts a thread running InnerLogin, which calls
 * GlobalModel.Instance.JaldaTo.Login. InnerLogin logs any failure, keeps the response on success,
 * and then raises Completed. Every State assignment raises ChangeState, and SetDisplayName edits
 * the stored response and raises ChangeDisplayName. Handlers that InnerLogin triggers run on the
 * worker thread. Dispose aborts the thread and drops all subscribers.
 */
using System;
using System.Threading;
using DalneTo.Base;
using DalneTo.Entity;
using DalneTo.Entity.RequestEntity;
using DalneTo.Entity.RespondEntity;
using DalneTo.Interface;


namespace DalneTo.Model.Login
{
    /// <summary>
    /// 登录模块
    /// </summary>
    public class LoginModel : ILoginModel<LoginEntity>, IDisposable
    {
        private CommonState _state;
        private Thread _thread;
        /// <summary>
        /// Set only after a successful login and null until then, which is why CurrentQId and
        /// SetDisplayName check it first.
        /// </summary>
        private LoginRespond RespondEntity { get; set; }

        public DateTime LoginTime { get; private set; }

        public LoginEntity LoginEntity { get; private set; }

        /// <summary>
        /// The setter raises ChangeState on every assignment, even when the value does not change.
        /// </summary>
        public CommonState State
        {
            get { return this._state; }
            private set
            {
                this._state = value;
                OnChangeState(new TyEventArgs<CommonState>(this._state));
            }
        }

        /// <summary>
        /// Returns an empty string until a successful response with a non-null Result has been
        /// stored.
        /// </summary>
        public string CurrentQId
        {
            get
            {
                if (this.RespondEntity != null)
                {
                    if (this.RespondEntity.Result != null)
                    {
                        return this.RespondEntity.Result.Qid;
                    }
                }
                return "";
            }
        }

        public event EventHandler<TyEventArgs<CommonState>> ChangeState;
        protected virtual void OnChangeState(TyEventArgs<CommonState> e)
        {
            this.ChangeState?.Invoke(this, e);
        }

        private static readonly object SyncRoot = new object();

        public LoginModel(LoginEntity login)
        {
            this.LoginEntity = login;
            // Records when the model was constructed, not when Login runs.
            this.LoginTime = DateTime.Now;
        }

        public void Login()
        {
            // A second call while a login is in progress is ignored; after Success or Error, a new
            // call runs again.
            if (this.State == CommonState.Doing)
            {
                return;
            }
            this.State = CommonState.Doing;
            // A Thread can be started only once, so a new one is created unless the current one
            // has never been started.
            if (this._thread == null || this._thread.ThreadState != ThreadState.Unstarted)
            {
                this._thread = new Thread(InnerLogin);
                _thread.IsBackground = true;
            }
            this._thread.Start();
        }

        public event EventHandler<TyEventArgs<LoginRespond>> Completed;


        private void InnerLogin()
        {
            try
            {
                CommonResult<LoginRespond> result = GlobalModel.Instance.JaldaTo.Login(this.LoginEntity);
                // Unwraps the inner exception so it can be passed to Completed subscribers.
                Exception exception = result.Exception == null ? null : result.Exception.Exception;
                // Because of short-circuiting, result.Result.Code is read only when no exception
                // was reported.
                if (result.Exception != null || result.Result.Code != EnumRespondType.Success)
                {
                    if (result.Exception != null)
                    {
                        LogModel.Instance.WriteLog(LogType.ServiceError, result.Exception.Exception, "错误状态码", result.Exception.ExceptionCode);
                    }
                    else
                    {
                        LogModel.Instance.WriteLog(LogType.ServiceError, null, this.LoginEntity.UserName + "  登录失败", result.Result.Code);
                    }
                    this.State = CommonState.Error;
                }
                else
                {
                    this.RespondEntity = result.Result;
                    this.State = CommonState.Success;
                    // ChangeState handlers see Success before ChangeDisplayName fires with the
                    // server's display name.
                    this.SetDisplayName(this.RespondEntity.Result.DisplayName);
                }
                // Both branches reach this call, and on a failure code result.Result is still
                // passed along.
                OnCompleted(new TyEventArgs<LoginRespond>(result.Result, exception));
            }
            catch (Exception ex)
            {
                this.State = CommonState.Error;
                LogModel.Instance.WriteLog(LogType.ServiceError, ex);
                // Unexpected exceptions give subscribers a null response and a wrapping exception.
                OnCompleted(new TyEventArgs<LoginRespond>(null, new Exception("登录失败！", ex)));
            }
        }

        public event EventHandler<TyEventArgs<string>> ChangeDisplayName;
        /// <summary>
        /// Does nothing unless a successful response with a non-null Result has been stored.
        /// </summary>
        public void SetDisplayName(string displayName)
        {
            if (this.RespondEntity != null)
            {
                if (this.RespondEntity.Result != null)
                {
                    this.RespondEntity.Result.DisplayName = displayName;
                    this.OnChangeDisplayName(new TyEventArgs<string>(this.RespondEntity.Result.DisplayName));
                }
            }
        }

        protected virtual void OnChangeDisplayName(TyEventArgs<string> e)
        {
            this.ChangeDisplayName?.Invoke(this, e);
        }

        protected virtual void OnCompleted(TyEventArgs<LoginRespond> e)
        {
            this.Completed?.Invoke(this, e);
        }

        public void Dispose()
        {
            try
            {
                if (this._thread != null)
                {
                    this._thread.Abort();
                }
                // Clears every subscriber of the three events.
                this.ChangeState = null;
                this.Completed = null;
                this.ChangeDisplayName = null;
            }
            catch (Exception ex)
            {
                // Errors during shutdown are logged, not rethrown.
                LogModel.Instance.WriteLog(LogType.Error, ex);
            }
        }

        /// <summary>
        /// Returns null until a login has succeeded.
        /// </summary>
        public LoginRespond GetRepondEntity()
        {
            return this.RespondEntity;
        }

    }
}
