/*
 * What the typing events hand to their handlers: the state the round is in when the event is
 * raised (Typing at the start, TypeOver or Wrong at the end).
 */
using DalneTo.Data;

namespace DalneTo.Interface
{
    public class TyInfo
    {
        public TyInfo(TypeState typeState)
        {
            TypeState = typeState;
        }

        /// <summary>
        /// 当前的打字状态
        /// </summary>
        public TypeState TypeState { get; set; }
    }
}
