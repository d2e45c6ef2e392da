namespace DalneTo.Entity.RespondEntity
{
    /// <summary>
    /// 用户资料
    /// </summary>
    public class UserInfoRespondEntity
    {
        public string DisplayName { get; set; }

        public string Name { get; set; }

        public string Phone { get; set; }

        public string Address { get; set; }

        public string Email { get; set; }
    }
}
