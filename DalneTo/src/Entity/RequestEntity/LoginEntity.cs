/*
 * Login request: a user name plus the MD5 form of the password, sent as a map whose values each
 * pass through the caller's encoding function.
 */
using System;
using System.Collections.Generic;
using DalneTo.Model;

namespace DalneTo.Entity.RequestEntity
{
    /// <summary>
    /// 登录请求
    /// </summary>
    public class LoginEntity
    {
        public string UserName { get; set; }

        /// <summary>
        /// 经过EncryptPwd处理后的密码
        /// </summary>
        public string Md5Password { get; set; }

        /// <summary>
        /// 密码只以MD5的形式保存与发送
        /// </summary>
        public static string EncryptPwd(string pwd)
        {
            return ToolModel.Instance.GetMd5Code(pwd);
        }

        public Dictionary<string, string> ToDic(Func<string, string> encry)
        {
            // The key is "Password" even though the property is Md5Password. Nulls become ""
            // before encoding.
            return new Dictionary<string, string>
            {
                {"UserName", encry(UserName ?? "")},
                {"Password", encry(Md5Password ?? "")}
            };
        }
    }
}
