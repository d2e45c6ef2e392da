namespace DalneTo.Entity.RespondEntity
{
    /// <summary>
    /// 带结果与提示信息的服务返回实体
    /// </summary>
    public class ServiceRespondEntity<T> : ServiceBaseEntity
    {
        public T Result { get; set; }

        public string Msg { get; set; }
    }
}
