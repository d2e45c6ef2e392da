/*
 * Connects the main typing window to the application's models. PresenterInit wires view commands,
 * hotkeys and model events, which then become typing resets, pauses, article navigation and result
 * sending. A WinForms timer ticking every 80 ms shows elapsed time and, if enabled, live speed;
 * type start enables it, and type end, reset or a pause stop it. When a segment ends,
 * SourceModel_TypeEnd builds the score line from TypeData, TempData and TimeModel, stores it
 * through the SQLite model, and copies it to the clipboard or sends it to QQ on a worker thread.
 * Several property setters detach handlers from a replaced model before attaching them to the new
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Entity.RequestEntity;
using DalneTo.Entity.RespondEntity;
using DalneTo.EnvironmentModel;
using DalneTo.Interface;
using DalneTo.Model;
using DalneTo.Model.Login;
using DalneTo.Model.MatchService;
using DalneTo.Properties;
using DalneTo.View;
using Clipboard = System.Windows.Forms.Clipboard;
using Keys = System.Windows.Forms.Keys;
using MessageBox = System.Windows.Forms.MessageBox;
using Timer = System.Windows.Forms.Timer;

namespace DalneTo.Presenter
{
    /// <summary>
    /// Presenter for IMainFormView that overrides OnViewChanged to move the UICommand handler
    /// between views, and OnDispose to save configuration when it shuts down.
    /// </summary>
    public class MainFormPresenter : ViewPresenterBase<IMainFormView>
    {
        /// <summary>
        /// Current article source, only replaced through TyArticleModel so that its
        /// ArticleSendCommand subscription follows the instance.
        /// </summary>
        private ITyArticleModel<IArticleConfig> _tyArticleModel;

        protected ITyArticleModel<IArticleConfig> TyArticleModel
        {
            get { return _tyArticleModel; }
            set
            {
                // Events are rewired before the field changes, because the old instance is still
                // needed here to detach the handler.
                BindTyArticleModelEvent(value, _tyArticleModel);
                _tyArticleModel = value;
            }
        }

        private void BindTyArticleModelEvent(ITyArticleModel<IArticleConfig> newValue,
                                             ITyArticleModel<IArticleConfig> oldValue)
        {
            // Detaching from the old model first stops a replaced article source from still
            // driving this presenter; either side may be null, e.g. on the first assignment or
            // when the article is cleared.
            if (oldValue != null) oldValue.ArticleSendCommand -= newValue_ArticleSendCommand;
            if (newValue != null) newValue.ArticleSendCommand += newValue_ArticleSendCommand;
        }

        private WindowState _windowState;

        private WindowState WindowState
        {
            get { return _windowState; }
            set
            {
                // Equal values return early so the view is not asked to change layout for a no-op.
                if (_windowState == value) return;
                _windowState = value;
                // The view can already be gone, so the state is still stored but not pushed to it.
                if (View != null)
                    View.SetWindowState(value);
            }
        }

        IMatchService _matchService;
        public IMatchService MatchService
        {
            get { return _matchService; }
            private set
            {
                // The getter still returns the previous service here, so MatchAction is detached
                // from it before the new one is attached; assigning null, as OnDispose does, only
                // detaches.
                if (MatchService != null)
                {
                    MatchService.MatchAction -= MatchService_MatchAction;
                }
                _matchService = value;
                if (MatchService != null)
                {
                    MatchService.MatchAction += MatchService_MatchAction;
                }
            }
        }

        private QQOperation _qqOperation;

        private QQOperation QQOperation
        {
            get { return _qqOperation; }
            set
            {
                // Same swap pattern: the old operation loses the AsynCompleted handler before the
                // new one gets it.
                if (_qqOperation != null)
                    _qqOperation.AsynCompleted -= _qqOperation_AsynCompleted;
                _qqOperation = value;
                if (_qqOperation != null)
                    _qqOperation.AsynCompleted += _qqOperation_AsynCompleted;
            }
        }

        private InputOperationModel InputOperationModel { get; set; }
        private HotKeyModel HotKeyModel { get; set; }

        /// <summary>
        /// Drives timer_Tick; created in PresenterInit with an 80 ms interval and running only
        /// between a type start and the next end, pause or reset.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Serializes the QQ sends that SourceModel_TypeEnd starts on worker threads, so two
        /// finished segments never call SendToQQ at the same moment.
        /// </summary>
        private readonly object _mutexObject = new object();

        public MainFormPresenter(IMainFormView view)
            : base(view)
        {
        }

        public override void PresenterInit()
        {
            // Set first so the view starts in its normal layout rather than the text-sending
            // layout.
            WindowState = WindowState.Normal;
            View.SendTextView.UICommand += SendTextView_UICommand;
            GlobalModel.Instance.Init();
            // The type source model is shared through a static property, so it is built from the
            // view's typing control and form before the view and the TypeStart/TypeEnd handlers
            // are attached to it.
            TypeSourceModel.SourceModel = new TypeSourceModel(View.GetTypeControl(), View as System.Windows.Forms.Form);
            View.SetSourceModel(TypeSourceModel.SourceModel);
            TypeSourceModel.SourceModel.TypeStart += SourceModel_TypeStart;
            TypeSourceModel.SourceModel.TypeEnd += SourceModel_TypeEnd;
            // Assigning through the property subscribes the AsynCompleted handler.
            QQOperation = GlobalModel.Instance.QQOperation;
            InputOperationModel = new InputOperationModel(View.GetTypeHandle());

            HotKeyModel = new HotKeyModel(View.GetFormHandle());
            // Bound to the form handle, so it can only be created once the view exists.
            HotKeyModel.Asyn();

            // Assigning the singleton through the setter attaches MatchService_MatchAction.
            MatchService = DalneTo.Model.MatchService.MatchService.Instance;
            GlobalModel.Instance.ChangeTyArticleModel += Instance_ChangeTyArticleModel;
            GlobalModel.Instance.ChangeLoginModel += Instance_ChangeLoginModel;
            TimeModel.Instance.ChangeIsPause += Instance_ChangeIsPause;

            GlobalModel.Instance.CommandModel.AsynCompleted += CommandModel_AsynCompleted;
            KeyBoardHookModel.Instance.Init(View.GetModuleName());
            GroupOprationModel.Instance.RefreshGroup();
            // The interval is in milliseconds, so the time and speed display refreshes about
            // twelve times a second; the timer stays stopped until SourceModel_TypeStart enables
            // it.
            timer = new Timer() { Interval = 80 };
            timer.Tick += timer_Tick;

            MainInitModel.Instance.ShortcutsModel.ChangeShortcuts += ShortcutsModel_ChangeShortcuts;
            MainInitModel.Instance.ShortcutsModel.AsynCompleted += ShortcutsModel_AsynCompleted;

            TypeData.Instance.TypeInfo.ChangePerSpeedLine += TypeInfo_ChangePerSpeedLine;
            // Subscribed before Asyn is called below, so the completion is handled even if it
            // finishes quickly. On success the login is shown and the stored records loaded; on
            // failure the message is shown and the form closed.
            MainInitModel.Instance.AsynCompleted += (sender, args) =>
                                                        {
                                                            if (args.Exception == null)
                                                            {
                                                                View.ShowLogin();
                                                                //检测到首次启动显示欢迎界面
                                                                if (GlobalModel.Instance.Record.IsFirstStart)
                                                                {
                                                                    // Cleared before the welcome form opens so it
                                                                    // appears once; OnDispose saves the Record config.
                                                                    GlobalModel.Instance.Record.IsFirstStart = false;
                                                                    View.ShowFirstForm();
                                                                }
                                                                // Loads this segment's stored typing records before
                                                                // the top values are shown.
                                                                TypeData.Instance.TypeInfo.SearchSql();
                                                                View.SetTopPerValue();
                                                            }
                                                            else
                                                            {
                                                                View.ShowMessage(args.Exception.Message);
                                                                View.CloseForm();
                                                            }
                                                        };
            MainInitModel.Instance.Asyn();
        }

        private void TypeInfo_ChangePerSpeedLine(object sender, TyEventArgs<Double> e)
        {
            // Forwards the new per-speed line value to the view.
            View.SetPerSpeedLine(e.Result);
        }

        void ShortcutsModel_AsynCompleted(object sender, TyEventArgs<bool> e)
        {
            // The prompt text is built first so that an exception from the check can be appended
            // to it.
            string baseMsg = "是否将本程序发送至桌面的快捷方式？\n" +
                             "点击【取消】后，每次启动将不会再检测是否已添加快捷方式\n" +
                             "此项可在设置处更改\n" +
                             "快捷名为：" + FormInfo.ShortcutsName;
            // A false result ends here without a prompt. Only a true result asks the user, and any
            // exception message is added in brackets at the end.
            if (e.Result)
            {
                if (e.Exception != null)
                {
                    baseMsg += "\n【" + e.Exception.Message + "】";
                }
            }
            else return;
            var dr = View.ShowMessage(baseMsg, "是否发送快捷键方式？", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
            // Cancel turns the check off in the config, Yes creates the shortcut at the current
            // path, and No does nothing.
            if (dr == System.Windows.Forms.DialogResult.Cancel)
            {
                GlobalModel.Instance.Config.IsCheckShorcuts = false;
            }
            else if (dr == System.Windows.Forms.DialogResult.Yes)
            {
                MainInitModel.Instance.ShortcutsModel.SetShortcuts(MainInitModel.Instance.CurrentPath);
            }
        }

        void ShortcutsModel_ChangeShortcuts(object sender, TyEventArgs<bool> e)
        {
            // Reports the outcome of adding the shortcut: the exception message on failure,
            // otherwise a success note.
            View.ShowMessage(e.Exception != null ? e.Exception.Message : "快捷方式添加成功！");
        }

        void CommandModel_AsynCompleted(object sender, TyEventArgs<CommonState> e)
        {
            // Only an exception together with an Error state closes the form; an exception with
            // any other state is ignored here.
            if (e.Exception != null && e.Result == CommonState.Error)
            {
                View.ShowMessage(e.Exception.Message);
                View.CloseForm();
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The tick can fire after the view is gone; the handler then unhooks itself and does
            // nothing else.
            if (View == null)
            {
                if (timer != null)
                    timer.Tick -= timer_Tick;
                return;
            }
            // Elapsed time is the accumulated TimeModel.Times plus the span since the newest start
            // time, which each resume after a pause appends.
            int lastIndex = TimeModel.Instance.StartTime.Count - 1;
            lastIndex = lastIndex < 0 ? 0 : lastIndex;
            // ReSharper disable once UseIndexedPropertyUsingCountProperty
            if (TimeModel.Instance.StartTime.Count > 0)
            {
                double typeSeconds = TimeModel.Instance.Times +
                                     (DateTime.Now - TimeModel.Instance.StartTime[lastIndex]).TotalSeconds;
                // Whole seconds are truncated and padded to four digits, e.g. 75.6 seconds shows
                // as 0075.
                View.SetCurrentTypeTime(((int)typeSeconds).ToString("D4"));

                // Live speed is characters typed times 60 over elapsed seconds, e.g. 120
                // characters in 60 s is 120 per minute; with 300 keystrokes that gives 5 strokes
                // per second and 2.5 strokes per character.
                if (GlobalModel.Instance.Config.ImmediateSpeed)
                {
                    double length = View.GetCurrentTypeLength();
                    int kicks = TypeData.Instance.KickTimes;
                    TypeData.Instance.NowSpeed = length * 60 / typeSeconds;
                    double jj = kicks * 1.0 / typeSeconds;
                    double jz = kicks * 1.0 / length;
                    View.SetCurrentSpeed(TypeData.Instance.NowSpeed, jj, jz);
                }
            }
        }

        #region 键盘漫游处理

        private void _qqOperation_AsynCompleted(object sender, TyEventArgs<CommonState> e)
        {
        }

        #endregion 键盘漫游处理

        #region 比赛模块

        private void Instance_ChangeLoginModel(object sender, TyEventArgs<ILoginModel<LoginEntity>> e)
        {
            // Unsubscribing before subscribing keeps a single ChangeDisplayName handler even if
            // the same login model is announced again.
            if (e.Exception == null && e.Result != null)
            {
                e.Result.ChangeDisplayName -= ResultOnChangeDisplayName;
                e.Result.ChangeDisplayName += ResultOnChangeDisplayName;
            }
            else if (e.Result == null)
            {
                // A cleared login clears the displayed name; an exception with a non-null result
                // changes nothing.
                View.ModifyDisplayName(null);
            }
        }

        private void ResultOnChangeDisplayName(object sender, TyEventArgs<string> tyEventArgs)
        {
            View.ModifyDisplayName(tyEventArgs.Result);
        }

        void MatchService_MatchAction(object sender, TyEventArgs<MatchActionArgs> e)
        {
            // Match updates are passed straight to the view.
            View.ShowMatchInfo(e.Result);
        }

        #endregion

        private void Instance_ChangeTyArticleModel(object sender, TyEventArgs<ITyArticleModel<IArticleConfig>> e)
        {
            // Goes through the property so the article send handler moves to the new model.
            TyArticleModel = e.Result;
        }

        private void Instance_ChangeIsPause(object sender, TyEventArgs<bool> e)
        {
            // A true result means pause: only an active typing segment records an end time and
            // stops the clock.
            if (e.Result)//暂停
            {
                if (TypeData.Instance.TypeState == TypeState.Typing)
                {
                    DateTime pauseTime = DateTime.Now;
                    TimeModel.Instance.EndTime.Add(pauseTime);
                    // Compute gets the same pause time just added to EndTime. If it returns false,
                    // the timer keeps running and the user is told the times are out of step and
                    // to retype.
                    if (TimeModel.Instance.Compute(pauseTime))
                    {
                        timer.Stop();
                    }
                    else
                    {
                        MessageBox.Show("出现时间不同步错误，请重打");
                    }
                }
            }
            else if (TypeData.Instance.TypeState == TypeState.Pause)
            {
                // A resume only acts from the Pause state: it appends a new start time, which
                // timer_Tick measures from, and restarts the clock.
                TimeModel.Instance.StartTime.Add(DateTime.Now);
                timer.Start();
            }
        }

        void SourceModel_TypeEnd(TyInfo tyInfo, DateTime dateTime, bool tickOut)
        {
            // Counted before the error-rate check, so discarded segments still add to the segment
            // count. The end time, state and stopped timer are also set in either case.
            GlobalModel.Instance.Record.TypeDuanCount++;
            TypeData instance = TypeData.Instance;
            instance.EndTime = dateTime;
            instance.TypeState = tyInfo.TypeState;
            timer.Enabled = false;
            //需要记录的
            if (instance.ErrorWords.Count > instance.TypeText.Length * 0.1)
            {
                //错字率过高，不记录
                return;
            }
            // Segments with more wrong characters than a tenth of the text length were left out
            // above, e.g. 11 errors in 100 characters. This accumulated time is the divisor for
            // the speed and stroke rates below.
            var secondsCount = TimeModel.Instance.Times;
            // Each wrong character costs five from the length. Given the 10% limit above, this
            // stays positive for any non-empty text, e.g. 100 characters with 10 errors leaves 50.
            int truelyTypeWords = instance.TypeText.Length - instance.ErrorWords.Count * 5;
            if (truelyTypeWords > 0)
            {
                // Speed2 is the raw rate on the full length, while speed below uses the penalized
                // count, e.g. 100 characters with 3 errors over 60 s gives 100 and 85.
                TypeAchievement typeAchievement = instance.GetTypeAchievement();
                //当前速度
                typeAchievement.Speed2 = (instance.TypeText.Length * 60) / secondsCount;
                // A failure while building, storing or sending the result is logged rather than
                // shown, and the remaining steps are skipped.
                try
                {
                    double speed = truelyTypeWords * 60 / secondsCount;
                    var achievement = typeAchievement.AchievementDic;
                    //速度
                    achievement["速度"].TypeData.关连值 = speed;
                    var tempData = TempData.Instance;
                    // Start figures need at least five reports. The first five entries in TempData
                    // give speed, strokes per second and strokes per character, e.g. 250
                    // characters and 750 strokes in 100 s give 150.00/7.50/3.00. With fewer
                    // reports the field is blank.
                    if (tempData.TypeReport.Count >= 5)
                    {
                        var last5ReportDatas = tempData.TypeReport.Take(5).ToList();
                        double last5Times = last5ReportDatas.Sum(o => o.UseTime.TotalSeconds);
                        int last5Words = last5ReportDatas.Sum(o => o.Word.Length);
                        int last5KickCounts = last5ReportDatas.Sum(o => o.Kicks);
                        tempData.StartSpeed = last5Words * 60 / last5Times;
                        tempData.StartJj = last5KickCounts * 1.0 / last5Times;
                        tempData.StartMc = last5KickCounts * 1.0 / last5Words;
                        achievement["起步"].TypeData.关连值 = tempData.StartSpeed.ToString("0.00") + "/" +
                                                              tempData.StartJj.ToString("0.00") + "/" +
                                                              tempData.StartMc.ToString("0.00");
                    }
                    else
                    {
                        achievement["起步"].TypeData.关连值 = "";
                    }
                    //击键
                    achievement["击键"].TypeData.关连值 = (instance.KickTimes) * 1.0 / secondsCount;
                    //码长
                    achievement["码长"].TypeData.关连值 = (instance.KickTimes) * 1.0 / instance.TypeText.Length;
                    //回改
                    achievement["回改"].TypeData.关连值 = instance.BackTimes;
                    //错字
                    achievement["错字"].TypeData.关连值 = instance.ErrorWords.Count;
                    //键数
                    achievement["键数"].TypeData.关连值 = instance.KickTimes;
                    //输入法
                    achievement["输入法"].TypeData.关连值 = InputOperationModel.GetInputLang();
                    //退格
                    int tempBackSpaces = instance.BackSpaces - instance.BackTimes;
                    // Backspaces beyond the counted corrections are floored at zero, e.g. 7 and 4
                    // give 3, while 2 and 4 give 0. The result is written back to BackSpaces and
                    // stored as tg.
                    tempBackSpaces = tempBackSpaces >= 0 ? tempBackSpaces : 0;
                    instance.BackSpaces = tempBackSpaces;

                    #region 异步操作
                    // Keyboard-hook figures are filled only when the hook option is on; each is
                    // temporarily hidden when hKeyboardHook equals 1.
                    if (GlobalModel.Instance.Config.KeyBoardHook)
                    {
                        //退格
                        achievement["退格"].TemporaryHide = KeyBoardHookModel.hKeyboardHook == 1;
                        achievement["退格"].TypeData.关连值 = tempBackSpaces;
                        //回车
                        achievement["回车"].TemporaryHide = KeyBoardHookModel.hKeyboardHook == 1;
                        achievement["回车"].TypeData.关连值 = instance.Enters;
                        //键准
                        achievement["键准"].TemporaryHide = KeyBoardHookModel.hKeyboardHook == 1;
                        // Key accuracy is calculated, and hand use is counted from the source keys
                        // of every report in TempData, not only this segment's.
                        typeAchievement.CalcKeyAccurate();
                        List<Keys> keys = new List<Keys>();
                        foreach (var keyBoardRecord in tempData.TypeReport)
                        {
                            keys.AddRange(keyBoardRecord.SourceCode);
                        }
                        typeAchievement.CalcUseHand(keys);
                    }

                    #endregion 异步操作

                    //回次 频率
                    if (tempData.BackReport.Count > 0)
                    {
                        // Finds the largest correction count and shows the first character with it
                        // only if it exceeds 1. The key indexes TypeText, e.g. an entry 12→3 shows
                        // the character at position 12 with 3次.
                        var maxValue = tempData.BackReport.Values.Max();
                        if (maxValue > 1)
                        {
                            //回次
                            var pair = tempData.BackReport.First(o => o.Value == maxValue);
                            achievement["回次"].TypeData.关连值 = "[" + instance.TypeText[pair.Key] + "]" + pair.Value + "次";
                        }
                    }
                    //重打
                    achievement["重打"].TypeData.关连值 = instance.TypeInfo.ReTypes == 0
                        ? ""
                        : instance.TypeInfo.ReTypes + "次(" + instance.TypeInfo.ReTypesCount + "字)";
                    //暂停
                    achievement["暂停"].TypeData.关连值 = TimeModel.Instance.EndTime.Count <= 1
                        ? ""
                        : (TimeModel.Instance.EndTime.Count - 1) + "次" + TimeModel.Instance.ComputePauseTime();
                    //波动
                    tempData.Variance = tempData.CalcVariance();
                    // The retype and pause fields above are blank when there were none, and the
                    // pause count is EndTime entries minus one, e.g. three entries give two. The
                    // variance is kept in TempData and also shown.
                    achievement["波动"].TypeData.关连值 = tempData.Variance;

                    #region 数据库插入

                    //基础数据
                    double jj = Math.Round(((double)achievement["击键"].TypeData.关连值), 2);
                    // jj and mc reuse the stored achievement values rounded to two decimals, and
                    // the casts unbox the doubles set above; jz comes from TempData's cache
                    // instead.
                    double jz = tempData.JzCache;
                    double mc = Math.Round(((double)achievement["码长"].TypeData.关连值), 2);
                    // One timestamp is shared by the main score row and the category row so both
                    // carry the same time; the article text table gets its own DateTime.Now.
                    DateTime dataTime = DateTime.Now;
                    int articleType = (int)instance.TypeInfo.ArticleType.ArticleType;

                    // The main score row, the category row and the article text are written in
                    // that order, and then SearchSql reloads this segment's records.
                    MainInitModel.Instance.SqliteModel.InsertData(dataTime,
                                                                  speed,
                                                                  jj, mc,
                                                                  instance.BackTimes,
                                                                  instance.ErrorWords.Count, tempData.LastTypeWords, instance.KickTimes,
                                                                  instance.TypeInfo.Id,
                                                                  instance.TypeInfo, FormInfo.MachineKey);

                    //分项统计表
                    MainInitModel.Instance.SqliteModel.AddCategory(new _Type_Category_List()
                                                                   {
                                                                       cz = instance.ErrorWords.Count,
                                                                       duanCount = instance.TypeInfo.Id,
                                                                       hashCode = instance.TypeInfo.HashCode,
                                                                       hg = instance.BackTimes,
                                                                       tg = tempBackSpaces,
                                                                       jj = jj,
                                                                       js = instance.KickTimes,
                                                                       jz = jz,
                                                                       mc = mc,
                                                                       speed = speed,
                                                                       articletype = articleType,
                                                                       typeDate = dataTime,
                                                                       typeWords = tempData.LastTypeWords,
                                                                       title = instance.TypeInfo.Title,
                                                                       typeCount = instance.TypeInfo.Text.Length,
                                                                       machineKey = FormInfo.MachineKey
                                                                   });

                    //赛文表
                    MainInitModel.Instance.SqliteModel.InsertTypeText(DateTime.Now, instance.TypeInfo);

                    #endregion 数据库插入

                    //重新检测该段打字记录
                    instance.TypeInfo.SearchSql();
                    //记录验证完毕，刷新主界面标签
                    View.SetTopValue();
                    //发送文本
                    string sendStr = typeAchievement.ToString();
                    //打印日志
                    #region 打印日志

                    if (GlobalModel.Instance.Config.KeyBoardHook)
                    {
                        // Written only with the hook option on and framed by flag lines; the score
                        // text is included only when hKeyboardHook equals 1.
                        string hookLog = "键盘追踪功能已开启";
                        if (KeyBoardHookModel.hKeyboardHook == 1)
                        {
                            hookLog += "，并且已成功获取键盘数据，该项成绩为：" + "\n" + sendStr;
                        }
                        else
                        {
                            hookLog += "，但是未获取到键盘数据！";
                        }
                        LogModel.Instance.WriteFlag();
                        LogModel.Instance.WriteNormalText(hookLog);
                        LogModel.Instance.WriteFlag();
                    }

                    #endregion

                    //记录上一次发送文本
                    tempData.LastSend = sendStr;

                    //如果启动了剪切板
                    if (GlobalModel.Instance.Config.IsSub)
                    {
                        // With the clipboard option on, the score is only copied and never sent
                        // automatically.
                        QQOperation.SendToClipBoard(sendStr);
                    }
                    else
                    {
                        //自动发送
                        if (instance.TypeState == TypeState.TypeOver)
                        {
                            // The worker is built here but started only in the unlimited branch
                            // below. Inside it the lock keeps sends one at a time, and a SendToQQ
                            // result of 1 brings focus back to the typing area.
                            Thread thread = new Thread(() =>
                                                           {
                                                               lock (_mutexObject)//同步方法
                                                               {

                                                                   if (QQOperation.SendToQQ(sendStr) == 1)
                                                                   {
                                                                       View.ActiveTypeArea();
                                                                   }
                                                               }
                                                           });
                            //检测是否输出到剪切板，否则开线程发送
                            if (GlobalModel.Instance.Config.IsLimitSend && speed < GlobalModel.Instance.Config.LimitCount)
                            {
                                //发送到剪切板，并置发送标志
                                instance.SendState = SendState.Limited;
                                // Speeds under the configured limit are marked Limited and copied
                                // instead of sent, e.g. with a limit of 100 a speed of 85 is held
                                // back.
                                QQOperation.SendToClipBoard(sendStr);
                            }
                            else
                            {
                                // The apartment state must be set before Start, since it cannot be
                                // changed once the thread runs.
                                thread.SetApartmentState(ApartmentState.STA);
                                thread.Start();
                            }
                        }
                    }
                }
                catch (Exception baseException)
                {
                    LogModel.Instance.WriteLog(LogType.Error, baseException);
                }
            }
        }

        void SourceModel_TypeStart(TyInfo tyInfo, DateTime dateTime, bool tickOut)
        {
            // Enabling the timer starts the elapsed-time and live-speed display for the new
            // segment.
            timer.Enabled = true;
        }

        void SendTextView_UICommand(object sender, UIEventArgs<SendTextEnum> e)
        {

            // Only StopSendText is handled. It restores the normal layout, disposes the current
            // article source and clears it from GlobalModel.
            switch (e.CommandType)
            {
                case SendTextEnum.StopSendText:
                    WindowState = WindowState.Normal;
                    var article = GlobalModel.Instance.TyArticleModel;
                    if (article != null)
                    {
                        article.Dispose();
                        GlobalModel.Instance.TyArticleModel = null;
                    }
                    break;
            }
        }

        protected override void OnViewChanged(IMainFormView newview, IMainFormView oldview)
        {
            // Moves the UICommand handler from the old view to the new one so only the current
            // view drives this presenter.
            if (oldview != null)
            {
                oldview.UICommand -= newview_UICommand;
            }
            if (newview != null)
            {
                newview.UICommand += newview_UICommand;
            }
        }

        private void newview_UICommand(object sender, UIEventArgs<MainFormEnum> e)
        {
            // Any exception from a command is logged rather than shown.
            try
            {
                switch (e.CommandType)
                {
                    case MainFormEnum.ReType:
                        // A retype is refused while a once-only match is running.
                        if (MatchService.CurrentMatch != null && MatchService.CurrentMatch.Method == CompetitionMode.Once)
                        {
                            View.ShowMessage("当前比赛为一次模式，不允许重复跟打！谢谢合作！");
                        }
                        else
                        {
                            // If another window is in front, the request only focuses the typing
                            // area; the reset happens once this form is in the foreground.
                            if (APIOpration.GetForegroundWindow() != View.GetFormHandle())
                            {
                                View.ActiveTypeArea();
                            }
                            else
                            {
                                // Stops the clock, resets all typing data and zeroes the displayed
                                // time and speeds until the next type start enables the timer
                                // again.
                                timer.Enabled = false;
                                TypeData.Instance.InitAll();
                                View.SetCurrentTypeTime("0000");
                                View.SetCurrentSpeed(0, 0, 0);
                            }
                        }
                        break;

                    case MainFormEnum.OutOrder:
                        TypeData.Instance.OutOrder();
                        break;

                    case MainFormEnum.Reload:
                        // During a match, Cancel on the confirmation abandons the reload; OK, or
                        // no match at all, goes on to reset the match service.
                        if (MatchService.CurrentMatch != null &&
                            View.ShowMessage("您当前正在比赛中，确认放弃当前赛文重载文段吗？", "提示",
                                             System.Windows.Forms.MessageBoxButtons.OKCancel) ==
                            System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                        MatchService.Reset();
                        // Nothing is fetched while a QQ operation is running. Otherwise a type
                        // flag of 0 fetches new text from QQ, and any other value retypes the
                        // current text through the ReType path.
                        if (QQOperation.CommonState != CommonState.Doing)
                        {
                            if (View.GetTypeFlag() == 0)
                                QQOperation.GetTextFromQQ();
                            else
                                newview_UICommand(sender, new UIEventArgs<MainFormEnum>() { CommandType = MainFormEnum.ReType });
                        }
                        break;

                    case MainFormEnum.ShortKey:
                        // Expects the pressed key as argument 0 and its KeyEventArgs as argument
                        // 1; other argument counts are ignored.
                        if (e.ArgsCount == 2)
                        {
                            System.Windows.Forms.KeyEventArgs keyArgs = e.CommandArgs[1] as System.Windows.Forms.KeyEventArgs;
                            // Modifier combinations are tested first: Ctrl+N next, Ctrl+P
                            // previous, Alt+E text from clipboard, Ctrl+L OutOrder, Ctrl+C copy
                            // selection, Ctrl+F current code. Function keys are matched on
                            // argument 0 only when none of these applies.
                            var keys = (Keys)e.CommandArgs[0];
                            // ReSharper disable once PossibleInvalidOperationException
                            if ((keyArgs.KeyCode == Keys.N) & (keyArgs.Control))
                            {
                                if (GlobalModel.Instance.TyArticleModel != null)
                                    GlobalModel.Instance.TyArticleModel.Next();
                            }
                            // ReSharper disable once PossibleInvalidOperationException
                            else if ((keyArgs.KeyCode == Keys.P) & (keyArgs.Control))
                            {
                                if (GlobalModel.Instance.TyArticleModel != null)
                                    GlobalModel.Instance.TyArticleModel.Pre();
                            }
                            // ReSharper disable once PossibleInvalidOperationException
                            else if ((keyArgs.KeyCode == Keys.E) & (keyArgs.Alt))
                            {
                                _qqOperation.GetTextFromClipboard();
                            }
                            else if ((keyArgs.KeyCode == Keys.L && keyArgs.Control))
                            {
                                TypeData.Instance.OutOrder();
                            }
                            // ReSharper disable once PossibleInvalidOperationException
                            else if ((keyArgs.KeyCode == Keys.C && keyArgs.Control))
                            {
                                // Clipboard.SetText throws on a null or empty string, which the
                                // outer catch logs.
                                Clipboard.SetText(View.GetSelText());
                            }
                            else if ((keyArgs.KeyCode == Keys.F && keyArgs.Control))
                            {
                                View.ShowCurrentCode();
                            }
                            else
                            {
                                switch (keys)
                                {
                                    case Keys.F1:
                                        // F1 requests a pause only while typing and once at least
                                        // one character is in the typing area.
                                        if (TypeData.Instance.TypeState == TypeState.Typing
                                            && View.GetCurrentTypeLength() > 0)
                                        {
                                            TimeModel.Instance.IsPause = true;
                                        }
                                        break;

                                    case Keys.F2:
                                        View.ShowScoreForm();
                                        break;

                                    case Keys.F3:
                                        // F3 and F4 reuse the ReType and Reload commands by
                                        // calling this handler again with a new argument.
                                        newview_UICommand(sender, new UIEventArgs<MainFormEnum>() { CommandType = MainFormEnum.ReType });
                                        break;

                                    case Keys.F4:
                                        newview_UICommand(sender, new UIEventArgs<MainFormEnum>() { CommandType = MainFormEnum.Reload });
                                        break;

                                    case Keys.F5:
                                        // F5 refreshes the groups and opens the group list when no
                                        // current group is set.
                                        GroupOprationModel.Instance.RefreshGroup();
                                        //群组列表为空进入群组选择界面
                                        if (string.IsNullOrEmpty(GlobalModel.Instance.GroupData.Now))
                                            View.ShowGroupList();
                                        break;

                                    case Keys.F6:
                                        if (GlobalModel.Instance.TyArticleModel != null)
                                            GlobalModel.Instance.TyArticleModel.Next();
                                        break;

                                    case Keys.F7:
                                        // F7 sends the segment's share text, and F8 resends the
                                        // last score text kept in TempData.
                                        string shareText = TypeData.Instance.TypeInfo.GetShareText();
                                        QQOperation.SendToQQ(shareText);
                                        break;

                                    case Keys.F8:
                                        QQOperation.SendToQQ(TempData.Instance.LastSend);
                                        break;

                                    case Keys.F9:
                                        // F9 to F12 act as clicks on the matching view buttons.
                                        View.ClickSubBtn();
                                        break;

                                    case Keys.F10:
                                        View.ClickReplaceBtn();
                                        break;

                                    case Keys.F11:
                                        View.ClickPauseBtn();
                                        break;

                                    case Keys.F12:
                                        View.ClickLimitBtn();
                                        break;
                                }
                            }
                        }
                        break;

                    case MainFormEnum.CommonWord:
                        // ReSharper disable once UseStringInterpolation
                        if (e.ArgsCount == 1)
                        {
                            // Uses the first length characters of the default single-word resource
                            // as the text. A length beyond that string makes Substring throw,
                            // which the catch below logs; Id is fixed at 1224 for this source.
                            int length = (int)e.CommandArgs[0];
                            TypeInfoArgs args = new TypeInfoArgs()
                                                {
                                                    Aritle = Resources.DefaultSingleWords.Substring(0, length),
                                                    Title = "常用单字前" + length + "字",
                                                    Id = "1224"
                                                };
                            TypeData.Instance.SetTypeInfo(args);
                        }
                        break;
                }
            }
            catch (Exception baseException)
            {
                LogModel.Instance.WriteLog(LogType.Error, baseException);
            }
        }

        void newValue_ArticleSendCommand(object sender, ArticleSendEventArgs e)
        {
            // An error message is shown first, and the send view's state is updated on every
            // event, whatever the state.
            if (!string.IsNullOrWhiteSpace(e.ErrMsg) && View != null)
            {
                View.ShowMessage(e.ErrMsg);
            }
            var view = View;
            if (view != null && view.SendTextView != null)
                view.SendTextView.SetState(e.State);
            // Only Doing switches to the send layout. When the arguments hold an IArticleEntity,
            // it is shown and its current text loaded for typing, with the paragraph number as Id
            // and its hash passed along.
            if (e.State == ArticleSendEnum.Doing)
            {
                WindowState = WindowState.SendText;
                if (e.CommandArgs != null && View != null)
                {
                    var article = e.CommandArgs as IArticleEntity;
                    if (article != null)
                    {
                        View.SendTextView.SetEntity(article);
                        var typeInfoArgs = new TypeInfoArgs()
                                               {
                                                   Id = article.DuanHao.ToString(),
                                                   Aritle = article.CurrentText,
                                                   Title = article.Title,
                                                   Hash = article.HashCode
                                               };
                        TypeData.Instance.SetTypeInfo(typeInfoArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the machine key into the config before saving the form-info and record configs.
        /// Clearing MatchService detaches its MatchAction handler through the setter, and
        /// MainInitModel is disposed last.
        /// </summary>
        protected override void OnDispose()
        {
            //保存配置信息
            GlobalModel.Instance.Config.MachineKey = FormInfo.MachineKey;
            GlobalModel.Instance.ConfigModel.ConfigSave(ConfigType.FormInfo);
            GlobalModel.Instance.ConfigModel.ConfigSave(ConfigType.Record);
            MatchService = null;
            MainInitModel.Instance.Dispose();
        }
    }
}
