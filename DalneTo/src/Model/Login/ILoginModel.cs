/*
 * Login workflow over a request type derived from LoginEntity. Login starts an attempt, State and
 * ChangeState report it as a CommonState, and Completed delivers the LoginRespond that
 * GetRepondEntity also returns. SetDisplayName pairs with ChangeDisplayName.
 */
using System;
using DalneTo.Base;
using DalneTo.Entity.RespondEntity;

namespace DalneTo.Model.Login
{
    public interface ILoginModel<TEntity> : IDisposable where TEntity : DalneTo.Entity.RequestEntity.LoginEntity
    {
        DateTime LoginTime { get; }

        TEntity LoginEntity { get; }

        LoginRespond GetRepondEntity();

        CommonState State { get; }

        string CurrentQId { get; }

        void Login();

        event EventHandler<TyEventArgs<CommonState>> ChangeState;

        event EventHandler<TyEventArgs<LoginRespond>> Completed;

        void SetDisplayName(string displayName);

        event EventHandler<TyEventArgs<string>> ChangeDisplayName;
    }
}
