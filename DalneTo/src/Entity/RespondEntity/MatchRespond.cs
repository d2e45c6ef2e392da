using System.Collections.Generic;

namespace DalneTo.Entity.RespondEntity
{
    /// <summary>
    /// 下一场比赛的返回
    /// </summary>
    public class MatchRespond : ServiceRespondEntity<List<MatchRespondEntity>>
    {
    }
}
