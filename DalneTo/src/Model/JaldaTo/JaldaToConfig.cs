using System;
using System.Text.RegularExpressions;
using DalneTo.Data;

namespace DalneTo.Model.JaldaTo
{
    public class JaldaToConfig : IJaldaToConfig
    {
        /// <summary>
        /// 设置项：服务地址（环境变量），未设置时用默认地址
        /// </summary>
        public const string ServicesUrlSetting = "DALNETO_SERVICES_URL";

        public JaldaToConfig()
        {
            CurrentTime = "getCurrentTime";
            // Field initializers run before this body, so _regex_url is already built here even
            // though it is declared further down.
            var url = Environment.GetEnvironmentVariable(ServicesUrlSetting);
            // A variable that is set but has no http or https scheme is ignored, and the default
            // base stays in place.
            if (url != null && _regex_url.IsMatch(url))
            {
                ServicesUrl = url;
            }
        }

        private string _servicesUpdateUrl = "";
        public string ServicesUpdateUrl
        {
            get
            {
                return this._servicesUpdateUrl;
            }
            set
            {
                _servicesUpdateUrl = value;
            }
        }

        private string _servicesUrl = "http://api.typing-service.example/index.php/Home/Api/";
        /// <summary>
        /// The pattern checks only the scheme and that something follows it. CombineUrl uses it
        /// too, so an endpoint given as a full absolute URL bypasses the base.
        /// </summary>
        private Regex _regex_url = new Regex(@"^(http|https)://.+");
        public string ServicesUrl
        {
            get
            {
                return this._servicesUrl;
            }
            set
            {
                _servicesUrl = value;
            }
        }

        public string CurrentTime { get; set; }

        private string _loginUrl = "setUserLogin";
        public string LoginUrl
        {
            get
            {
                return this._loginUrl;
            }
            set
            {
                _loginUrl = value;
            }
        }

        private string _userInfoUrl = "getUserInfo";
        public string UserInfoUrl
        {
            get
            {
                return this._userInfoUrl;
            }
            set
            {
                _userInfoUrl = value;
            }
        }

        private string _nextMatchUrl = "getMatchNext";
        public string NextMatchUrl
        {
            get
            {
                return this._nextMatchUrl;
            }
            set
            {
                _nextMatchUrl = value;
            }
        }

        private string _uploadAchievement = "setMatchAchievement";
        public string UploadAchievement
        {
            get
            {
                return this._uploadAchievement;
            }
            set
            {
                _uploadAchievement = value;
            }
        }

        private string _modifyUserInfo = "setUserInfo";
        public string ModifyUserInfo
        {
            get
            {
                return this._modifyUserInfo;
            }
            set
            {
                _modifyUserInfo = value;
            }
        }

        /// <summary>
        /// Returns the bare base with no endpoint appended. TestCode posts to this address.
        /// </summary>
        public virtual string GetUrl()
        {
            return ServicesUrl;
        }

        public virtual string GetUpgradeUrl()
        {
            return CombineUrl(ServicesUrl, ServicesUpdateUrl);
        }

        public virtual string GetCurrentTimeUrl()
        {
            return CombineUrl(ServicesUrl, CurrentTime);
        }

        public string GetLoginUrl()
        {
            return CombineUrl(ServicesUrl, LoginUrl);
        }

        public string GetUserInfoUrl()
        {
            return CombineUrl(ServicesUrl, UserInfoUrl);
        }

        public string GetNextMatchUrl()
        {
            return CombineUrl(ServicesUrl, NextMatchUrl);
        }

        public string GetUploadAchievement()
        {
            return CombineUrl(ServicesUrl, UploadAchievement);
        }

        public string GetModifyUserInfoUrl()
        {
            return CombineUrl(ServicesUrl, ModifyUserInfo);
        }

        protected virtual string CombineUrl(String baseUrl, String childUrl)
        {
            if (childUrl == null)
            {
                childUrl = "";
            }
            if (_regex_url.IsMatch(childUrl))
            {
                return childUrl;
            }
            var urlBaseIsEndWithSeperator = baseUrl.EndsWith("/");
            var childIsStartWithSeperator = childUrl.StartsWith("/");
            if (urlBaseIsEndWithSeperator && !childIsStartWithSeperator
                || !urlBaseIsEndWithSeperator && childIsStartWithSeperator)
            {
                return baseUrl + childUrl;
            }
            else
            {
                return baseUrl + "/" + childUrl;
            }
        }
    }
}
