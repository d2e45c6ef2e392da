/*
 * Runs the login form. Init loads the local login history into the view. A Login command is
 * checked, turned into a LoginModel and started; the password is either a matching saved value or
 * a freshly hashed one. The model's state changes update the view. Its completion records the
 * history on success, or shows the reply message on failure. Handlers are moved whenever the view
 * or the model is replaced, and disposal drops the model.
 */
using System;
using System.Collections.Generic;
using DalneTo.Base;
using DalneTo.Common.Net;
using DalneTo.Entity.RequestEntity;
using DalneTo.Entity.RespondEntity;
using DalneTo.LocalService.Entity;
using DalneTo.Model;
using DalneTo.Model.Login;
using DalneTo.View;

namespace DalneTo.Presenter
{
    /// <summary>
    /// 登录窗体的presenter：登录历史（保存密码）、登录
    /// </summary>
    public class LoginFormPresenter : ViewPresenterBase<ILoginFormView>
    {
        private LoginModel _loginModel;

        /// <summary>
        /// 本机登录历史
        /// </summary>
        protected List<LoginHistoryEntity> History { get; set; }

        /// <summary>
        /// 是否用保存的密码登录
        /// </summary>
        private bool UseSavedPassword { get; set; }

        private bool SavePassword { get; set; }

        private LoginModel LoginModel
        {
            get { return _loginModel; }
            // The old model is unhooked before the new one is taken, so a model replaced by a
            // later login, or by null on disposal, no longer calls back into this presenter.
            set
            {
                if (_loginModel != null)
                {
                    _loginModel.ChangeState -= _loginModel_ChangeState;
                    _loginModel.Completed -= _loginModel_Completed;
                }
                _loginModel = value;
                if (_loginModel != null)
                {
                    _loginModel.ChangeState += _loginModel_ChangeState;
                    _loginModel.Completed += _loginModel_Completed;
                }
            }
        }

        public LoginFormPresenter(ILoginFormView view)
            : base(view)
        {
        }

        public override void PresenterInit()
        {
            History = MainInitModel.Instance.LocalService.GetLoginHistory();
            View.SetLoginHistory(History);
        }

        protected override void OnViewChanged(ILoginFormView newview, ILoginFormView oldview)
        {
            if (oldview != null)
            {
                oldview.UICommand -= newview_UICommand;
            }
            if (newview != null)
            {
                newview.UICommand += newview_UICommand;
            }
        }

        /// <summary>
        /// Login的参数：用户名，密码（或登录历史里保存的密码），是否保存密码
        /// </summary>
        void newview_UICommand(object sender, UIEventArgs<LoginFormEnum> e)
        {
            try
            {
                // Every command but Login is ignored. Login itself is ignored while the current
                // model is still Doing, so a second click cannot start a parallel login.
                if (e.CommandType != LoginFormEnum.Login || (LoginModel != null && LoginModel.State == CommonState.Doing))
                {
                    return;
                }
                // The view passes the user name, the password and the save-password flag at
                // indexes 0 to 2. A missing or non-bool third argument throws, and the catch below
                // shows the message.
                string userName = e.CommandArgs[0] as string;
                string password = e.CommandArgs[1] as string;
                SavePassword = (bool)e.CommandArgs[2];
                if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrEmpty(password))
                {
                    View.ShowMessage("请输入用户名和密码");
                    return;
                }
                LoginHistoryEntity history = History == null ? null : History.Find(o => o.UserName == userName);
                // The typed text counts as a saved password only when this user's history entry
                // has SavePassword 1 and holds exactly that string. That value then goes straight
                // into Md5Password, and anything else is hashed with EncryptPwd first.
                UseSavedPassword = history != null && history.SavePassword == 1 && history.Password == password;
                LoginModel = new LoginModel(new LoginEntity()
                {
                    UserName = userName,
                    Md5Password = UseSavedPassword ? password : LoginEntity.EncryptPwd(password)
                });
                GlobalModel.Instance.CurrentLoginModel = LoginModel;
                LoginModel.Login();
            }
            catch (Exception ex)
            {
                View.ShowMessage(ex.Message);
                LogModel.Instance.WriteLog(LogType.Error, ex);
            }
        }

        void _loginModel_ChangeState(object sender, TyEventArgs<CommonState> e)
        {
            if (!IsDisposed)
            {
                View.SetState(e.Result);
            }
        }

        void _loginModel_Completed(object sender, TyEventArgs<LoginRespond> e)
        {
            LoginModel model = sender as LoginModel;
            if (model != null && model.State == CommonState.Success)
            {
                // The history is written even if the form was already disposed. It uses the
                // SavePassword value set by the command that started this login.
                MainInitModel.Instance.LocalService.InsertLoginHistory(e.Result, SavePassword);
                if (!IsDisposed)
                {
                    View.Success();
                }
                return;
            }
            if (IsDisposed)
            {
                return;
            }
            // A failed login with a saved password tells the view that the saved entry no longer
            // matches, before the reply message is shown.
            if (UseSavedPassword)
            {
                View.RefreshSavePwdNoMatch();
            }
            View.ShowMessage(e.GetRespondMsg<LoginRespondEntity>());
        }

        protected override void OnDispose()
        {
            LoginModel = null;
        }
    }
}
