/*
 * Request to change user details. ToDic always sends all seven keys, with null or empty fields as
 * encoded empty strings, and sends the password only in its MD5 form.
 */
using System;
using System.Collections.Generic;

namespace DalneTo.Entity.RequestEntity
{
    /// <summary>
    /// 修改用户信息请求，留空的项不修改
    /// </summary>
    public class ModifyUserInfoEntity
    {
        public string Qid { get; set; }

        /// <summary>
        /// 新密码（明文，发送时按LoginEntity.EncryptPwd处理）
        /// </summary>
        public string PassWord { get; set; }

        public string DisplayName { get; set; }

        public string Name { get; set; }

        public string Phone { get; set; }

        public string Address { get; set; }

        public string Email { get; set; }

        public ModifyUserInfoEntity Clone()
        {
            // MemberwiseClone makes a shallow copy. Since all fields are strings, changing a
            // property on the copy leaves the original alone.
            return (ModifyUserInfoEntity)this.MemberwiseClone();
        }

        public Dictionary<string, string> ToDic(Func<string, string> encry)
        {
            // An empty password is sent as "" rather than the MD5 of an empty string, so it reads
            // as a field left unchanged.
            return new Dictionary<string, string>
            {
                {"Qid", encry(Qid ?? "")},
                {"PassWord", encry(string.IsNullOrEmpty(PassWord) ? "" : LoginEntity.EncryptPwd(PassWord))},
                {"DisplayName", encry(DisplayName ?? "")},
                {"Name", encry(Name ?? "")},
                {"Phone", encry(Phone ?? "")},
                {"Address", encry(Address ?? "")},
                {"Email", encry(Email ?? "")}
            };
        }
    }
}
