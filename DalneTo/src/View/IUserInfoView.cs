/*
 * User-info window. It raises Logout or Modify and receives the login and user-info entities, a
 * CommonState, status text and a close request.
 */
using System;
using DalneTo.Base;
using DalneTo.Entity.RespondEntity;

namespace DalneTo.View
{
    public enum UserInfoEnum
    {
        Logout,Modify
    }

    public interface IUserInfoView:IShowMessage
    {
        event EventHandler<UIEventArgs<UserInfoEnum>> UICommand;

        void SetState(CommonState state);

        void SetUserEntity(LoginRespondEntity loginRespondEntity);

        void CloseForm();

        void SetUserInfo(UserInfoRespondEntity userInfo);

        void SetStateText(string msg);
    }
}
