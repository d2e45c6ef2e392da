using DalneTo.Model;

namespace DalneTo.Entity
{
    /// <summary>
    /// 服务请求与返回实体的基类
    /// </summary>
    public class ServiceBaseEntity
    {
        /// <summary>
        /// 服务返回的状态码
        /// </summary>
        public EnumRespondType Code { get; set; }

        public string ToJson()
        {
            return CommonHelper.GetJson(this);
        }
    }
}
