/*
 * The user's settings, saved as JSON through ConfigModel (ConfigType.FormInfo). The defaults work on
 * a first start. Each switch that a control shows raises its Change* event when its value changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.EnvironmentModel;

namespace DalneTo.Model
{
    /// <summary>
    /// 配置信息
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 设置项：时间服务器地址（环境变量），首次启动时作为默认值
        /// </summary>
        public const string TimeServerSetting = "DALNETO_TIME_SERVER";

        /// <summary>
        /// Json.NET builds a Config through this constructor before applying the saved values, so
        /// any setting absent from the saved file keeps the default set here.
        /// </summary>
        public Config()
        {
            IsCheckShorcuts = true;
            AutoGetMatch = true;
            // These numbers are defaults only; nothing in this class checks their range, so a
            // saved zero or negative value is kept as it is.
            LimitCount = 180;
            MaxLineShowLimit = 200;
            SplitString = " ";
            UserSignWrite = "";
            DefaultDicId = "";
            SendFlag = SendFlag.Enter;
            // The environment variable is read only while a Config is constructed; when it is
            // unset, GetEnvironmentVariable returns null and the built-in default applies, and a
            // TimeServer value in the saved file is set later and overrides both.
            TimeServer = Environment.GetEnvironmentVariable(TimeServerSetting) ?? "182.92.12.11";
            // Each global hotkey's Id equals its function-key number, so the three entries have
            // distinct Ids.
            F3Global = new HotKeyReflection { Id = 3, Key = Keys.F3 };
            F4Global = new HotKeyReflection { Id = 4, Key = Keys.F4 };
            F5Global = new HotKeyReflection { Id = 5, Key = Keys.F5 };
        }

        /// <summary>
        /// Shared by every setter in the region below, with this Config as the sender.
        /// </summary>
        private void Raise<T>(EventHandler<TyEventArgs<T>> handler, T value)
        {
            // Passing the event into Raise hands over the delegate as it is at that moment, so the
            // null test and the call use the same subscriber list; with no subscribers nothing
            // happens.
            if (handler != null) handler(this, new TyEventArgs<T>(value));
        }

        #region 带事件的设置

        /// <summary>
        /// Each setting in this region follows one pattern: compare with the field, return when
        /// unchanged, store, then raise its event with the new value.
        /// </summary>
        private bool _isSub;
        /// <summary>
        /// 潜水（不发送成绩）
        /// </summary>
        public bool IsSub
        {
            get { return _isSub; }
            set
            {
                // Assigning the current value returns here without an event; e.g. IsSub false set
                // to true raises ChangeIsSub with true, and setting true again raises nothing.
                if (_isSub == value) return;
                _isSub = value;
                // The field is stored before raising, so a handler that reads IsSub sees the new
                // value.
                Raise(ChangeIsSub, value);
            }
        }
        /// <summary>
        /// Subscriptions belong to this Config object and are not part of the saved JSON, so they
        /// must be attached again to any Config loaded later.
        /// </summary>
        public event EventHandler<TyEventArgs<bool>> ChangeIsSub;

        private bool _isReplace;
        /// <summary>
        /// 自动替换英文标点
        /// </summary>
        public bool IsReplace
        {
            get { return _isReplace; }
            set
            {
                // As with IsSub, only a real change from false to true or back raises
                // ChangeIsReplace.
                if (_isReplace == value) return;
                _isReplace = value;
                Raise(ChangeIsReplace, value);
            }
        }
        public event EventHandler<TyEventArgs<bool>> ChangeIsReplace;

        private bool _isAutoPause;
        /// <summary>
        /// 失去焦点自动暂停
        /// </summary>
        public bool IsAutoPause
        {
            get { return _isAutoPause; }
            set
            {
                // A repeated assignment of the same value, such as restoring a setting on load,
                // raises nothing.
                if (_isAutoPause == value) return;
                _isAutoPause = value;
                Raise(ChangeIsAutoPause, value);
            }
        }
        public event EventHandler<TyEventArgs<bool>> ChangeIsAutoPause;

        private bool _isLimitSend;
        /// <summary>
        /// 限制发送
        /// </summary>
        public bool IsLimitSend
        {
            get { return _isLimitSend; }
            set
            {
                // The event carries only the new switch value; LimitCount has no event, so
                // changing it alone notifies no one.
                if (_isLimitSend == value) return;
                _isLimitSend = value;
                Raise(ChangeIsLimitSend, value);
            }
        }
        public event EventHandler<TyEventArgs<bool>> ChangeIsLimitSend;

        private bool _immediateSpeed;
        /// <summary>
        /// 显示即时速度
        /// </summary>
        public bool ImmediateSpeed
        {
            get { return _immediateSpeed; }
            set
            {
                // Handlers run synchronously on the thread that assigns the property.
                if (_immediateSpeed == value) return;
                _immediateSpeed = value;
                Raise(ChangeImmediateSpeed, value);
            }
        }
        public event EventHandler<TyEventArgs<bool>> ChangeImmediateSpeed;

        private bool _codeTips;
        /// <summary>
        /// 编码提示
        /// </summary>
        public bool CodeTips
        {
            get { return _codeTips; }
            set
            {
                // An exception in a handler reaches the code that set CodeTips, after the field
                // has already changed.
                if (_codeTips == value) return;
                _codeTips = value;
                Raise(ChangeCodeTips, value);
            }
        }
        public event EventHandler<TyEventArgs<bool>> ChangeCodeTips;

        private string _defaultDicId;
        /// <summary>
        /// 默认词库
        /// </summary>
        public string DefaultDicId
        {
            get { return _defaultDicId; }
            set
            {
                // Strings compare by value here, so equal text from another instance raises
                // nothing; null and empty text differ, so the constructor's change from null to
                // empty would raise the event, though a new object has no subscribers yet.
                if (_defaultDicId == value) return;
                _defaultDicId = value;
                Raise(ChangeDefaultDicId, value);
            }
        }
        /// <summary>
        /// The only event in this class that carries a string rather than a bool.
        /// </summary>
        public event EventHandler<TyEventArgs<string>> ChangeDefaultDicId;

        #endregion

        /// <summary>
        /// 限制发送的速度
        /// </summary>
        public int LimitCount { get; set; }

        /// <summary>
        /// 启动时检测桌面快捷方式
        /// </summary>
        public bool IsCheckShorcuts { get; set; }

        /// <summary>
        /// 最后一次完全正确才发送
        /// </summary>
        public bool LastErrorNotSend { get; set; }

        /// <summary>
        /// 超过字数不显示标尺
        /// </summary>
        public bool NotShowMaxLine { get; set; }

        /// <summary>
        /// 显示标尺的字数上限
        /// </summary>
        public int MaxLineShowLimit { get; set; }

        /// <summary>
        /// 成绩连接符
        /// </summary>
        public string SplitString { get; set; }

        /// <summary>
        /// 个性签名
        /// </summary>
        public string UserSignWrite { get; set; }

        /// <summary>
        /// 用户名（未登录时显示）
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 头像路径
        /// </summary>
        public string UserIcoPath { get; set; }

        /// <summary>
        /// 保存配置时的机器码
        /// </summary>
        public string MachineKey { get; set; }

        /// <summary>
        /// 键盘钩子
        /// </summary>
        public bool KeyBoardHook { get; set; }

        /// <summary>
        /// 调试模式
        /// </summary>
        public bool DebugMode { get; set; }

        /// <summary>
        /// 自动获取比赛
        /// </summary>
        public bool AutoGetMatch { get; set; }

        /// <summary>
        /// 发送成绩的按键
        /// </summary>
        public SendFlag SendFlag { get; set; }

        /// <summary>
        /// 主窗体分隔位置
        /// </summary>
        public int SplitDistance { get; set; }

        /// <summary>
        /// 历史成绩窗体大小
        /// </summary>
        public Size HistorySize { get; set; }

        /// <summary>
        /// 时间服务器（SNTP）地址
        /// </summary>
        public string TimeServer { get; set; }

        /// <summary>
        /// F3重打
        /// </summary>
        public HotKeyReflection F3Global { get; set; }

        /// <summary>
        /// F4载文
        /// </summary>
        public HotKeyReflection F4Global { get; set; }

        /// <summary>
        /// F5换群
        /// </summary>
        public HotKeyReflection F5Global { get; set; }
    }
}
