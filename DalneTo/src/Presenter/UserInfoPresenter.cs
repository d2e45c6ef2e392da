/*
 * Manages the user-info view. After a successful login it shows the logged-in user and fetches the
 * full profile through UserInfoModel; it also sends profile edits and handles logout.
 * UserInfoModel is created in the constructor, and its property setter wires the model's three
 * events to the handlers here; OnDispose disposes it. An edit sends only the fields that changed,
 * while CurrentModifyEntity keeps a full copy. The completion handler uses that copy to update the
 * login's display name and the cached profile.
 */
using System;
using DalneTo.Common.Net;
using DalneTo.Entity.RequestEntity;
using DalneTo.Model;
using DalneTo.Model.Login;
using DalneTo.View;
using DalneTo.Entity.RespondEntity;
using DalneTo.Base;

namespace DalneTo.Presenter
{
    public class UserInfoPresenter : ViewPresenterBase<IUserInfoView>
    {
        private UserInfoModel _userInfoModel;

        /// <summary>
        /// 用户资料变更model
        /// </summary>
        protected ModifyUserInfoEntity CurrentModifyEntity { get; set; }

        /// <summary>
        /// 用户资料
        /// </summary>
        protected UserInfoRespondEntity CurrentUserInfoEntity { get; set; } = new UserInfoRespondEntity();

        /// <summary>
        /// 这个窗口是否能关闭
        /// </summary>
        public bool CanClosing
        {
            get { return _canClosing; }
            private set { _canClosing = value; }
        }
        /// <summary>
        /// 用户信息model
        /// </summary>
        private UserInfoModel UserInfoModel
        {
            get
            {
                return _userInfoModel;
            }
            set
            {
                // Detaches the old model's three handlers before attaching them to the new one;
                // assigning null only detaches.
                if (_userInfoModel != null)
                {
                    _userInfoModel.AsynCompleted -= _userInfoModel_AsynCompleted;
                    _userInfoModel.ChangeCommonState -= _userInfoModel_ChangeCommonState;
                    _userInfoModel.ModifyCompleted -= _userInfoModel_ModifyCompleted;
                }
                _userInfoModel = value;
                if (_userInfoModel != null)
                {
                    _userInfoModel.AsynCompleted += _userInfoModel_AsynCompleted;
                    _userInfoModel.ChangeCommonState += _userInfoModel_ChangeCommonState;
                    _userInfoModel.ModifyCompleted += _userInfoModel_ModifyCompleted;
                }
            }
        }

        void _userInfoModel_ChangeCommonState(object sender, DalneTo.Base.TyEventArgs<DalneTo.Base.CommonState> e)
        {
            // Doing also shows a loading message, and every state is passed on to the view.
            if (e.Result == CommonState.Doing)
            {
                View.SetStateText("正在拉取用户信息，请稍候...");
            }
            View.SetState(e.Result);
        }

        private bool _canClosing = true;

        public UserInfoPresenter(IUserInfoView view)
            : base(view)
        {
            UserInfoModel = new UserInfoModel();
        }

        public override void PresenterInit()
        {
            ILoginModel<LoginEntity> loginModel = GlobalModel.Instance.CurrentLoginModel;
            // Without a successful login nothing is shown or fetched, and CurrentUserInfoEntity
            // stays an empty object.
            if (loginModel != null && loginModel.State == CommonState.Success)
            {
                View.SetUserEntity(loginModel.GetRepondEntity().Result);
                UserInfoModel.Asyn();
            }
        }

        protected override void OnViewChanged(IUserInfoView newview, IUserInfoView oldview)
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

        void newview_UICommand(object sender, UIEventArgs<UserInfoEnum> e)
        {
            try
            {
                switch (e.CommandType)
                {
                    case UserInfoEnum.Logout:
                        // Clears the global login and closes the form.
                        GlobalModel.Instance.CurrentLoginModel = null;
                        View.CloseForm();
                        break;
                    case UserInfoEnum.Modify:
                        // A first argument that is not a ModifyUserInfoEntity is ignored, and a
                        // missing argument throws and is shown by the catch below.
                        ModifyUserInfoEntity entity = e.CommandArgs[0] as ModifyUserInfoEntity;
                        if (entity != null)
                        {
                            ModifyUserInfoEntity entityClone = entity.Clone();
                            // The clone is taken before blanking, then each field equal to the
                            // cached profile is set to "". For example, cached Name "A" and Phone
                            // "1" with edited Name "A" and Phone "2" sends Name "" and Phone "2",
                            // while the clone keeps both values.
                            if (entity.DisplayName == CurrentUserInfoEntity.DisplayName)
                            {
                                entity.DisplayName = "";
                            }
                            if (entity.Name == CurrentUserInfoEntity.Name)
                            {
                                entity.Name = "";
                            }
                            if (entity.Phone == CurrentUserInfoEntity.Phone)
                            {
                                entity.Phone = "";
                            }
                            if (entity.Address == CurrentUserInfoEntity.Address)
                            {
                                entity.Address = "";
                            }
                            if (entity.Email == CurrentUserInfoEntity.Email)
                            {
                                entity.Email = "";
                            }
                            // Stored before Modify is called, so the completion handler can read
                            // it.
                            CurrentModifyEntity = entityClone;
                            View.SetState(CommonState.Doing);
                            View.SetStateText("正在处理中...");
                            UserInfoModel.Modify(entity);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                View.ShowMessage(ex.Message);
                LogModel.Instance.WriteLog(LogType.Error, ex);
            }
        }

        protected override void OnDispose()
        {
            UserInfoModel.Dispose();
        }

        void _userInfoModel_AsynCompleted(object sender, TyEventArgs<UserInfoRespond> e)
        {
            // Completed is set whatever the outcome; on success the profile is cached for
            // comparison with the next edit.
            View.SetState(CommonState.Completed);
            if (e.Exception == null)
            {
                View.SetUserInfo(e.Result.Result);
                CurrentUserInfoEntity = e.Result.Result;
            }
            else
            {
                View.ShowMessage(e.GetRespondMsg<UserInfoRespondEntity>());
            }
        }

        void _userInfoModel_ModifyCompleted(object sender, TyEventArgs<ModifyUserInfoRespond> e)
        {
            // On success the display name from the unblanked copy goes to the login model and the
            // view's header.
            View.SetState(CommonState.Completed);
            if (e.Exception == null)
            {
                ILoginModel<LoginEntity> loginModel = GlobalModel.Instance.CurrentLoginModel;
                if (loginModel != null && loginModel.State == CommonState.Success && CurrentModifyEntity != null)
                {
                    loginModel.SetDisplayName(CurrentModifyEntity.DisplayName);
                    View.SetUserEntity(loginModel.GetRepondEntity().Result);
                }
                // The cache is rebuilt from the full copy, so the next edit is compared against
                // what was saved; on failure the cache is left as it was.
                if (CurrentModifyEntity != null)
                {
                    CurrentUserInfoEntity = new UserInfoRespondEntity
                    {
                        DisplayName = CurrentModifyEntity.DisplayName,
                        Name = CurrentModifyEntity.Name,
                        Phone = CurrentModifyEntity.Phone,
                        Address = CurrentModifyEntity.Address,
                        Email = CurrentModifyEntity.Email
                    };
                }
                View.ShowMessage("保存成功");
            }
            else
            {
                View.ShowMessage(e.GetRespondMsg<string>());
            }
        }

        /// <summary>
        /// 判断界面是否能关闭
        /// </summary>
        /// <returns></returns>
        public bool CanClose()
        {
            return CanClosing;
        }
    }
}
