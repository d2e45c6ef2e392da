/*
 * Client for the remote service. Each public call builds its URL from the config, posts form data
 * over HTTP, and turns the text reply into a typed result wrapped together with any error. The
 * user and match calls first turn their request entity into a dictionary whose values go through
 * the encryptor, and Post<T> decrypts the reply before parsing it as JSON. The update, time and
 * test calls send an empty body and parse the reply without decryption. Request and parse errors
 * come back in the result's Exception instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using DalneTo.Entity;
using DalneTo.Entity.RequestEntity;
using DalneTo.Entity.RespondEntity;
using DalneTo.Interface;
using DalneTo.Model.ServiceTime;
using DalneTo.Model.UpgradeBusiness;
namespace DalneTo.Model.JaldaTo
{
    public abstract class JaldaToModelBase : IJaldaTo
    {
        /// <summary>
        /// Config and encryptor are set once in the constructor and shared by every call.
        /// </summary>
        public IJaldaToConfig Config { get; private set; }
        public IEncryDecode EncryDecdoe { get; private set; }
        protected JaldaToModelBase(IJaldaToConfig config, IEncryDecode encry)
        {
            this.Config = config;
            this.EncryDecdoe = encry;
        }

        public virtual CommonResult<TyUpdateEntity> GetCurrentUpdate()
        {
            TyException exception = null;
            TyUpdateEntity entity = null;
            // On a failed request the entity stays null and the request's exception is passed on.
            // Parse failures replace it with a conversion error.
            var data = PostWebRequest(Config.GetUpgradeUrl(), null, Encoding.UTF8);
            exception = data.Exception;
            if (exception == null)
            {
                try
                {
                    entity = CommonHelper.LoadJson(data.Result).ToObject<TyUpdateEntity>();
                }
                catch (Exception ex)
                {
                    exception = new TyException(ex, "更新实体转换失败");
                }
            }
            return new CommonResult<TyUpdateEntity>(entity, exception);
        }

        public virtual CommonResult<CurrentTimeEntity> GetCurrentTime()
        {
            TyException exception = null;
            CurrentTimeEntity entity = null;
            var data = PostWebRequest(Config.GetCurrentTimeUrl(), null, Encoding.UTF8);
            exception = data.Exception;
            if (exception == null)
            {
                try
                {
                    entity = CommonHelper.LoadJson(data.Result).ToObject<CurrentTimeEntity>();
                }
                catch (Exception ex)
                {
                    exception = new TyException(ex, "服务器时间转换失败");
                }
            }
            return new CommonResult<CurrentTimeEntity>(entity, exception);
        }

        /// <summary>
        /// 测试服务是否可用，返回服务的原始应答
        /// </summary>
        public virtual CommonResult<string> TestCode()
        {
            // Returns the raw reply text from the base URL, with no decryption or parsing.
            return PostWebRequest(Config.GetUrl(), null, Encoding.UTF8);
        }

        /// <summary>
        /// User
        /// </summary>
        /// <param name="loginEntity"></param>
        /// <returns></returns>
        public CommonResult<LoginRespond> Login(LoginEntity loginEntity)
        {
            // needEncry is true, so the reply is decrypted before it is parsed. The other user and
            // match calls below work the same way.
            return Post<LoginRespond>(Config.GetLoginUrl(), loginEntity.ToDic(EncryDecdoe.Encry), true, "登录失败");
        }

        public CommonResult<UserInfoRespond> GetUserInfo(UserInfoEntity userInfoEntity)
        {
            return Post<UserInfoRespond>(Config.GetUserInfoUrl(), userInfoEntity.ToDic(EncryDecdoe.Encry), true, "获取用户信息失败");
        }

        public CommonResult<ModifyUserInfoRespond> ModifyUserInfo(ModifyUserInfoEntity userInfoEntity)
        {
            return Post<ModifyUserInfoRespond>(Config.GetModifyUserInfoUrl(), userInfoEntity.ToDic(EncryDecdoe.Encry), true, "设置用户信息失败");
        }

        /// <summary>
        /// Match
        /// </summary>
        /// <param name="matchEntity"></param>
        /// <returns></returns>
        public CommonResult<MatchRespond> GetNextMatch(MatchEntity matchEntity)
        {
            return Post<MatchRespond>(Config.GetNextMatchUrl(), matchEntity.ToDic(EncryDecdoe.Encry), true, "获取比赛信息失败");
        }

        public CommonResult<AchievementRespond> UploadAchievement(AchievementEntity entity)
        {
            return Post<AchievementRespond>(Config.GetUploadAchievement(), entity.ToDic(EncryDecdoe.Encry), true, "上传成绩失败");
        }

        /// <summary>
        /// 采用POST请求
        /// </summary>
        /// <param name="postUrl"></param>
        /// <param name="paramData"></param>
        /// <param name="dataEncode"></param>
        /// <returns></returns>
        protected virtual CommonResult<string> PostWebRequest(string postUrl, IDictionary<string, string> paramData, Encoding dataEncode)
        {
            var respond = string.Empty;
            TyException exception = null;
            try
            {
                HttpWebRequest req;
                // This clears the default proxy for the whole process, not just for this request,
                // so every later WebRequest also skips the system proxy.
                WebRequest.DefaultWebProxy = null;
                req = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                req.Method = "POST";
                // The timeout is 30000 ms, or 30 seconds.
                req.Timeout = 30000;
                req.ContentType = "application/x-www-form-urlencoded";
                StringBuilder sb = new StringBuilder();
                var i = 0;
                if (paramData != null)
                {
                    foreach (string key in paramData.Keys)
                    {
                        // Pairs are joined in dictionary enumeration order, with & between them:
                        // {a:1, b:2} gives "a=1&b=2". A null dictionary yields an empty body with
                        // ContentLength 0.
                        sb.AppendFormat(i > 0 ? "&{0}={1}" : "{0}={1}", key, paramData[key]);
                        i++;
                    }
                }
                byte[] postData = dataEncode.GetBytes(sb.ToString());
                req.ContentLength = postData.Length;
                using (var stream = req.GetRequestStream())
                {
                    stream.Write(postData, 0, postData.Length);
                    HttpWebResponse rsp;
                    bool error = false;
                    try
                    {
                        rsp = (HttpWebResponse)req.GetResponse();
                    }
                    catch (WebException e)
                    {
                        // An HTTP error status arrives as a WebException that can still carry the
                        // response. It is read here so the body can be logged and then sent back.
                        rsp = (HttpWebResponse)e.Response;
                        error = true;
                    }

                    if (rsp != null)
                    {
                        using (var read = new StreamReader(rsp.GetResponseStream(), dataEncode))
                        {
                            respond = read.ReadToEnd();
                        }
                        rsp.Close();
                        if (error)
                        {
                            LogModel.Instance.WriteLog(LogType.ServiceError, null, respond);
                            // The response body travels in Source. The catch below turns this into
                            // the returned exception, while respond keeps the body.
                            throw new Exception("服务器内部错误") { Source = respond };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the server error above, ends up as the result's
                // exception. Result still holds whatever text was read.
                exception = new TyException(ex, ex.Message);
            }
            return new CommonResult<string>(respond, exception);
        }


        /// <summary>
        /// Runs in this order: request, optional decryption, JSON load, then conversion to T. A
        /// transport failure returns a fresh T with Code set to ServiceError next to the exception,
        /// so callers get a non-null response they can check. A parse or decryption failure leaves
        /// the response null.
        /// </summary>
        protected virtual CommonResult<T> Post<T>(String url, Dictionary<String, String> msg, Boolean needEncry, String errorMsg) where T : ServiceBaseEntity, new()
        {
            T respond = default(T);
            var data = PostWebRequest(url, msg, Encoding.UTF8);
            TyException exception = data.Exception;
            if (exception == null)
            {
                try
                {
                    var json = data.Result;
                    if (needEncry)
                    {
                        json = EncryDecdoe.Decode(json);
                    }
                    var j = CommonHelper.LoadJson(json);
                    if (j != null)
                    {
                        try
                        {
                            respond = j.ToObject<T>();
                        }
                        catch (Exception ex)
                        {
                            exception = new TyException(ex, "服务返回数据转换失败！");
                        }
                    }
                    else
                    {
                        // A null from LoadJson is reported as an empty reply instead of being
                        // converted.
                        exception = new TyException(new Exception("服务返回无数据"), "服务返回无数据");
                    }
                }
                catch (Exception ex)
                {
                    // This catch covers decryption and JSON loading errors and labels them with
                    // the caller's errorMsg.
                    exception = new TyException(ex, errorMsg);
                }
            }
            else
            {
                var r = new T();
                r.Code = EnumRespondType.ServiceError;
                respond = r;
            }
            return new CommonResult<T>(respond, exception);
        }
    }
}
