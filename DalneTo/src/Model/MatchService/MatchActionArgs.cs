/*
 * Pairs a match response entity with a countdown model in one settable object.
 */
using DalneTo.Base;
using DalneTo.Entity.RespondEntity;

namespace DalneTo.Model.MatchService
{
    public class MatchActionArgs
    {
        public MatchRespondEntity Entity { get; set; }
        public CountDownModel CountDown { get; set; }
    }
}
