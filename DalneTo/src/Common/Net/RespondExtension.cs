/*
 * Builds a display message from an event argument by reflection: its Result read as
 * ServiceRespondEntity of T gives Msg or the code, otherwise its Exception gives the message, else
 * an empty string.
 */
using System;
using DalneTo.Base;
using DalneTo.Entity;
using DalneTo.Entity.RespondEntity;

namespace DalneTo.Common.Net
{
    /// <summary>
    /// 服务返回的提示信息
    /// </summary>
    public static class RespondExtension
    {
        /// <summary>
        /// 取服务返回的提示：有返回时为其Msg（无Msg时为状态码），否则为异常信息
        /// </summary>
        /// <typeparam name="T">返回实体中Result的类型</typeparam>
        public static string GetRespondMsg<T>(this EventArgs e)
        {
            // An argument without a Result property makes GetProperty return null and this line
            // throw; a Result of another type fails the as cast and falls through to the exception
            // path.
            var respond = e.GetType().GetProperty("Result").GetValue(e, null) as ServiceRespondEntity<T>;
            if (respond != null)
            {
                return string.IsNullOrWhiteSpace(respond.Msg) ? respond.Code.ToString() : respond.Msg;
            }
            var exception = e.GetType().GetProperty("Exception").GetValue(e, null) as Exception;
            return exception == null ? "" : exception.Message;
        }
    }
}
