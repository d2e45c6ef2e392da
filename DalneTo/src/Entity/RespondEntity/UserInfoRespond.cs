namespace DalneTo.Entity.RespondEntity
{
    /// <summary>
    /// 用户信息返回
    /// </summary>
    public class UserInfoRespond : ServiceRespondEntity<UserInfoRespondEntity>
    {
    }
}
