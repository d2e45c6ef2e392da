/*
 * Match service contract. Asyn, Pause and Reset control it, CurrentMatch holds the active match,
 * and MatchAction reports events as MatchActionArgs. It is disposable.
 */
using System;
using DalneTo.Base;
using DalneTo.Entity.RespondEntity;

namespace DalneTo.Model.MatchService
{
    public interface IMatchService : IDisposable
    {
        void Asyn();

        void Pause();

        MatchRespondEntity CurrentMatch { get; }

        void Reset();

        event EventHandler<TyEventArgs<MatchActionArgs>> MatchAction;
    }
}
