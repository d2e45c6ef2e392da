/*
 * User returned by a successful login: the Qid that the request entities carry, and the display
 * name.
 */
namespace DalneTo.Entity.RespondEntity
{
    /// <summary>
    /// 登录成功后的用户
    /// </summary>
    public class LoginRespondEntity
    {
        public string Qid { get; set; }

        public string DisplayName { get; set; }
    }
}
