namespace DalneTo.Entity.RespondEntity
{
    /// <summary>
    /// 上传成绩返回
    /// </summary>
    public class AchievementRespond : ServiceBaseEntity
    {
    }
}
