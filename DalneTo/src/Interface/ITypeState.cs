/*
 * Contract for reporting when a typing session starts and ends. Start and End take a TypeState, a
 * time and a tickOut flag, while handlers of the paired events receive a TyInfo instead.
 */
using System;

namespace DalneTo.Interface
{
    public delegate void EventTypeHandler(TyInfo tyInfo, DateTime dateTime,bool tickOut);

    public interface ITypeState
    {
        event EventTypeHandler TypeStart;

        void Start(DalneTo.Data.TypeState typeState, DateTime dateTime,bool tickOut);

        event EventTypeHandler TypeEnd;

        void End(DalneTo.Data.TypeState typeState, DateTime dateTime,bool tickOut);

    }
}
