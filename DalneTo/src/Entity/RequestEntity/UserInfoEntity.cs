/*
 * Request for a user's details by Qid. ToDic gives one entry, the Qid passed through the encoding
 * function, with a null Qid sent as an empty string.
 */
using System;
using System.Collections.Generic;

namespace DalneTo.Entity.RequestEntity
{
    /// <summary>
    /// 获取用户信息请求
    /// </summary>
    public class UserInfoEntity
    {
        public string Qid { get; set; }

        public Dictionary<string, string> ToDic(Func<string, string> encry)
        {
            return new Dictionary<string, string> { { "Qid", encry(Qid ?? "") } };
        }
    }
}
