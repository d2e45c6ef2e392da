/*
 * Fetches and updates the signed-in user's profile through GlobalModel.Instance.JaldaTo, keyed by
 * GlobalModel.Instance.CurrentQId. Fetching runs in the Do override and reports through
 * RaiseAsynCompleted. Updating runs on a new thread started by Modify and reports through
 * ModifyCompleted. Neither path raises an event when no current Qid is set.
 */
using System;
using System.Threading;
using DalneTo.Base;
using DalneTo.Entity;
using DalneTo.Interface;
using DalneTo.Entity.RequestEntity;
using DalneTo.Entity.RespondEntity;

namespace DalneTo.Model.Login
{
    /// <summary>
    /// 用户信息模块
    /// </summary>
    public class UserInfoModel : TyExcute<UserInfoRespond>
    {
        public UserInfoModel() : base()
        {

        }

        /// <summary>
        /// Raised on the worker thread started by Modify, not on the caller's thread, so handlers
        /// that touch UI must marshal back themselves.
        /// </summary>
        public event EventHandler<TyEventArgs<ModifyUserInfoRespond>> ModifyCompleted;
        protected virtual void OnModifyCompleted(TyEventArgs<ModifyUserInfoRespond> e)
        {
            this.ModifyCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Any exception is logged and reported as a generic failure. That includes a null
        /// reference when the thread-start object is not a ModifyUserInfoEntity.
        /// </summary>
        private void InnerModify(object entity)
        {
            try
            {
                string qid = GlobalModel.Instance.CurrentQId;
                if (!string.IsNullOrWhiteSpace(qid))
                {
                    ModifyUserInfoEntity userInfoEntity = entity as ModifyUserInfoEntity;
                    // The Qid from the global session overwrites whatever the caller set, so the
                    // update targets the signed-in user.
                    userInfoEntity.Qid = qid;
                    var result = GlobalModel.Instance.JaldaTo.ModifyUserInfo(userInfoEntity);
                    if (result != null && result.Result != null)
                    {
                        if (result.Result.Code == EnumRespondType.Success)
                        {
                            // Only a non-blank new password is written to the local store, which
                            // keeps the saved credential in step with the server after a
                            // successful change.
                            if (!string.IsNullOrWhiteSpace(userInfoEntity.PassWord))
                            {
                                MainInitModel.Instance.LocalService.ChangePassword(qid, userInfoEntity.PassWord);
                            }
                            this.OnModifyCompleted(new TyEventArgs<ModifyUserInfoRespond>(result.Result));
                        }
                        else
                        {
                            this.OnModifyCompleted(new TyEventArgs<ModifyUserInfoRespond>(result.Result, new Exception(result.Result.Msg)));
                        }
                    }
                    else
                    {
                        this.OnModifyCompleted(new TyEventArgs<ModifyUserInfoRespond>(null, new Exception("设置用户信息失败")));
                    }
                }
            }
            catch (Exception ex)
            {
                LogModel.Instance.WriteLog(LogType.Error, ex);
                this.OnModifyCompleted(new TyEventArgs<ModifyUserInfoRespond>(null, new Exception("设置用户信息失败")));
            }
        }

        /// <summary>
        /// Returns at once; the outcome arrives only through ModifyCompleted.
        /// </summary>
        public void Modify(ModifyUserInfoEntity userInfoEntity)
        {
            Thread thread = new Thread(this.InnerModify);
            thread.Start(userInfoEntity);
        }

        protected override void Do()
        {
            string qid = GlobalModel.Instance.CurrentQId;
            if (!string.IsNullOrWhiteSpace(qid))
            {
                // A success passes the reply on. A non-success code attaches the server's Msg as
                // an exception. A missing reply gives a null result with a generic error.
                CommonResult<UserInfoRespond> respond = GlobalModel.Instance.JaldaTo.GetUserInfo(new UserInfoEntity() { Qid = qid });
                if (respond != null && respond.Result != null)
                {
                    if (respond.Result.Code == EnumRespondType.Success)
                    {
                        this.RaiseAsynCompleted(new TyEventArgs<UserInfoRespond>(respond.Result));
                    }
                    else
                    {
                        this.RaiseAsynCompleted(new TyEventArgs<UserInfoRespond>(respond.Result, new Exception(respond.Result.Msg)));
                    }
                }
                else
                {
                    this.RaiseAsynCompleted(new TyEventArgs<UserInfoRespond>(null, new Exception("获取用户信息失败")));
                }
            }
        }
    }
}
