namespace DalneTo.Entity.RespondEntity
{
    /// <summary>
    /// 修改用户信息返回
    /// </summary>
    public class ModifyUserInfoRespond : ServiceRespondEntity<string>
    {
    }
}
