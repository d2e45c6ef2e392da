namespace DalneTo.Entity.RespondEntity
{
    /// <summary>
    /// 登录返回
    /// </summary>
    public class LoginRespond : ServiceRespondEntity<LoginRespondEntity>
    {
    }
}
