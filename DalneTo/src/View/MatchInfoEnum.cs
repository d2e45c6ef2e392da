namespace DalneTo.View
{
    /// <summary>
    /// 赛程详情窗口的操作
    /// </summary>
    public enum MatchInfoEnum
    {
        Close
    }
}
