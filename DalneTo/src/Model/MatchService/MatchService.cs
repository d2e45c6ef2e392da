/*
 * Finds scheduled typing matches for the signed-in user, counts down to the chosen one, and
 * uploads its result once typed. InnerAsyn polls GetNextMatch into Matches and wakes InnerServer
 * through ServerEvent. InnerServer picks the earliest eligible match, waits until shortly before
 * its start, and raises MatchAction with a CountDownModel whose completion loads the text into
 * TypeData. The TypeStart and TypeEnd handlers compare the typed text's hash with
 * CurrentMatch.Hash, and TypeEnd queues an AchievementEntity for the upload thread. MatchEvent
 * holds polling while a match is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Entity;
using DalneTo.Entity.RequestEntity;
using DalneTo.Entity.RespondEntity;
using DalneTo.Interface;
using System.Diagnostics;
using System.Management;
using DalneTo.Model.Login;

namespace DalneTo.Model.MatchService
{
    public class MatchService : IMatchService, IDisposable
    {
        /// <summary>
        /// Takes the local service from MainInitModel and prepares the lists, the queue and the
        /// wait-upload store. Removing Instance_ChangeLoginModel before adding it keeps a single
        /// subscription to ChangeLoginModel. The TypeStart and TypeEnd handlers are what tie typing
        /// sessions to CurrentMatch.
        /// </summary>
        public MatchService()
        {
            this.LocalServiceModel = MainInitModel.Instance.LocalService;
            this.WaitUpload = new Queue();
            this.IgnoreList = new List<string>();
            this.Matches = new List<MatchRespondEntity>();
            GlobalModel.Instance.ChangeLoginModel -= Instance_ChangeLoginModel;
            GlobalModel.Instance.ChangeLoginModel += Instance_ChangeLoginModel;
            TypeSourceModel.SourceModel.TypeEnd += SourceModel_TypeEnd;
            TypeSourceModel.SourceModel.TypeStart += SourceModel_TypeStart;
            this.WaitUploadModel = new LocalService.Model.WaitUploadModel();
            this.WaitUploadModel.Init();
        }

        /// <summary>
        /// Assigning through the LoginModel setter moves the ChangeState handler to the new login
        /// model, and a null model pauses polling.
        /// </summary>
        private void Instance_ChangeLoginModel(object sender, TyEventArgs<ILoginModel<LoginEntity>> e)
        {
            this.LoginModel = e.Result;
        }

        /// <summary>
        /// Only a successful state with no exception resumes. Polling is unpaused, a missing local
        /// service is picked up again, and Asyn restarts the polling thread.
        /// </summary>
        private void _loginModel_ChangeState(object sender, TyEventArgs<CommonState> e)
        {
            if (e.Exception == null && e.Result == CommonState.Success)
            {
                this.IsPause = false;
                if (this.LocalServiceModel == null)
                {
                    this.LocalServiceModel = MainInitModel.Instance.LocalService;
                }
                this.Asyn();
            }
        }

        void SourceModel_TypeStart(TyInfo tyInfo, DateTime dateTime, bool tickOut)
        {
            if (this.CurrentMatch == null)
            {
                return;
            }
            // The hash set by _countDownModel_Completed identifies the match text, so sessions on
            // other texts are ignored.
            if (this.CurrentMatch.Hash == DalneTo.Data.TypeData.Instance.TypeInfo.HashCode)
            {
                this.CurrentMatch.Matched = true;
                // A once-only match is recorded in UserMatchModel as soon as typing starts. This
                // is the same store whose CheckIgnore InnerAsyn uses to filter matches.
                if (this.CurrentMatch.Method == CompetitionMode.Once && this.LocalServiceModel != null)
                {
                    this.LocalServiceModel.UserMatchModel.Insert(this.CurrentMatch);
                }
            }
        }

        /// <summary>
        /// SyncRoot serialises match selection in InnerServer, and UploadSync guards the WaitUpload
        /// queue shared by result threads and the upload thread. Both are static, so all instances
        /// share them.
        /// </summary>
        private static readonly object SyncRoot = new object();
        private static readonly object UploadSync = new object();

        void SourceModel_TypeEnd(TyInfo tyInfo, DateTime datetime, bool tickout)
        {
            if (this.CurrentMatch == null)
            {
                return;
            }
            if (this.CurrentMatch.Hash != DalneTo.Data.TypeData.Instance.TypeInfo.HashCode)
            {
                return;
            }
            // The uploaded Qid is read from this login response, so without it nothing is queued.
            if (GlobalModel.Instance.CurrentLoginModel.GetRepondEntity() == null)
            {
                return;
            }

            TypeAchievement achievementEntity = TypeData.Instance.GetTypeAchievement();
            if (achievementEntity != null)
            {
                // Setting MatchEvent lets InnerAsyn resume polling for the next match, even when
                // the result is then skipped.
                this.MatchEvent.Set();
                //成绩未被记录（如错字率过高）时不上传
                if (achievementEntity.AchievementDic["速度"].TypeData.关连值 == null)
                {
                    return;
                }
                // Started before queueing; it returns at once while an upload loop is already
                // Doing.
                this.StartUploadServer();
                // Copied before the thread starts so the result keeps this match's id even if
                // Reset clears CurrentMatch meanwhile.
                string mid = this.CurrentMatch.Mid;
                Thread thread = new Thread(() =>
                    {
                        var dic = achievementEntity.AchievementDic;
                        // Values come from the achievement dictionary plus counters kept by
                        // TypeData. Each cast needs its keyed value to be present and of the cast
                        // type. CheckSum is the MD5 code of the achievement's string form.
                        AchievementEntity entity = new AchievementEntity()
                        {
                            Qid = GlobalModel.Instance.CurrentLoginModel.GetRepondEntity().Result.Qid,
                            Mid = mid,
                            Speed = (double)dic["速度"].TypeData.关连值,
                            KickSpeed = (double)dic["击键"].TypeData.关连值,
                            AvgKickTimes = (double)dic["码长"].TypeData.关连值,
                            RePlay = DalneTo.Data.TypeData.Instance.TypeInfo.ReTypes,
                            RePlayCount = DalneTo.Data.TypeData.Instance.TypeInfo.ReTypesCount,
                            InputMethod = dic["输入法"].TypeData.关连值.ToString(),
                            ErrorCount = (int)dic["错字"].TypeData.关连值,
                            ModifyCount = DalneTo.Data.TypeData.Instance.BackTimes,
                            WordCount = DalneTo.Data.TypeData.Instance.TypeInfo.Text.Length,
                            EnterCount = DalneTo.Data.TypeData.Instance.Enters,
                            Backspace = DalneTo.Data.TypeData.Instance.BackSpaces,
                            KickAccuracy = achievementEntity.KickAccuracy,
                            KickNumber = (int)dic["键数"].TypeData.关连值,
                            StartFrom = DalneTo.Data.TypeData.Instance.StartTime.ToString("yyyy-MM-dd HH:mm:ss"),
                            UseTimes = DalneTo.Data.TypeData.Instance.TotalUseTime.TotalSeconds,
                            Hash = DalneTo.Data.TypeData.Instance.TypeInfo.HashCode,
                            CharActeristic = FormInfo.LittleVersion,
                            Variance = TempData.Instance.Variance,
                            CheckSum = ToolModel.Instance.GetMd5Code(achievementEntity.ToString())
                        };
                        // Enqueueing and signalling under the same lock means the entry is in the
                        // queue by the time the upload thread's wait is released.
                        lock (UploadSync)
                        {
                            this.WaitUpload.Enqueue(entity);
                            this.UploadEvent.Set();
                        }
                    });
                thread.Start();
            }
        }

        /// <summary>
        /// This event is auto-reset, so each Set releases one WaitOne. The upload thread therefore
        /// handles one queued entry per wake.
        /// </summary>
        private AutoResetEvent UploadEvent = new AutoResetEvent(false);

        public CommonState UploadState { get; private set; }


        /// <summary>
        /// Starts the background upload loop unless UploadState is already Doing. The state stays
        /// Doing until an exception ends the loop and sets Error; after that, the next call starts
        /// a fresh loop.
        /// </summary>
        private void StartUploadServer()
        {
            if (this.UploadState == CommonState.Doing)
            {
                return;
            }
            UploadState = CommonState.Doing;
            Thread thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Checked only before waiting, so a disposed service stops after its next
                        // wake.
                        if (this.IsDisposed)
                        {
                            return;
                        }
                        UploadEvent.WaitOne();
                        // The upload call runs while UploadSync is held, so a result thread trying
                        // to enqueue waits until the call returns.
                        lock (UploadSync)
                        {
                            AchievementEntity entity = this.WaitUpload.Dequeue() as AchievementEntity;
                            CommonResult<AchievementRespond> result = GlobalModel.Instance.JaldaTo.UploadAchievement(entity);
                            if (result.Exception == null && result.Result != null && result.Result.Code == EnumRespondType.Success)
                            {
                                LogModel.Instance.WriteLog(LogType.Info, null, "文章：" + entity.Hash + "的成绩：" + entity.Speed + " 上传成功！");
                            }
                            else
                            {
                                // A failed upload goes to the local store under the achievement
                                // tag rather than back into the queue, so this loop does not retry
                                // it.
                                this.InsertNoUpload(entity);
                                if (result.Exception != null)
                                {
                                    LogModel.Instance.WriteLog(LogType.ServiceError, result.Exception.Exception);
                                }
                                else if (result.Result != null)
                                {
                                    LogModel.Instance.WriteLog(LogType.ServiceError, null, result.Result.ToJson());
                                }
                            }
                            // Re-signals while entries remain, because the auto-reset event
                            // consumed only one Set. The one-second sleep spaces consecutive
                            // uploads.
                            if (this.WaitUpload.Count > 0)
                            {
                                this.UploadEvent.Set();
                            }
                        }
                        Thread.Sleep(1000);
                    }

                }
                catch (Exception ex)
                {
                    UploadState = CommonState.Error;
                    LogModel.Instance.WriteLog(LogType.ServiceError, ex);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private void InsertNoUpload(AchievementEntity entity)
        {
            if (this.LocalServiceModel != null)
            {
                this.LocalServiceModel.InsertNoUpload(entity, "achievement");
            }
        }


        /// <summary>
        /// Milliseconds to sleep between polls in InnerAsyn. As 30 seconds it is also the lead time
        /// InnerServer keeps before a match's start.
        /// </summary>
        private const int AsynDelay = 30000;

        /// <summary>
        /// Does nothing after Dispose or when AutoGetMatch is off. Otherwise it clears the pause,
        /// aborts any existing polling thread and starts a fresh background InnerAsyn.
        /// </summary>
        public void Asyn()
        {
            if (this.IsDisposed)
            {
                return;
            }
            if (!GlobalModel.Instance.Config.AutoGetMatch)
            {
                return;
            }
            this.IsPause = false;
            if (this.Thread != null)
            {
                try
                {

                    this.Thread.Abort();
                    this.Thread = null;

                }
                catch (Exception ex)
                {
                    LogModel.Instance.WriteLog(LogType.Info, ex);
                }
            }
            try
            {
                this.Thread = new Thread(this.InnerAsyn);
                this.Thread.IsBackground = true;
                this.Thread.Start();
            }
            catch (Exception ex)
            {
                LogModel.Instance.WriteLog(LogType.Error, ex, "重新启动寻找下一个赛文服务失败！");
            }
        }

        /// <summary>
        /// Each pass first waits on MatchEvent, which InnerServer resets while a match is pending.
        /// The loop exits when disposed or paused, and only Asyn starts it again. With a Qid it
        /// fetches matches, adds each one whose Mid is new and not ignored locally, and then sleeps
        /// AsynDelay.
        /// </summary>
        private void InnerAsyn()
        {
            while (true)
            {
                this.MatchEvent.WaitOne();
                if (this.IsDisposed)
                {
                    return;
                }
                if (this.IsPause)
                {
                    return;
                }
                LoginRespond login = null;
                if (GlobalModel.Instance.CurrentLoginModel != null)
                {
                    login = GlobalModel.Instance.CurrentLoginModel.GetRepondEntity();
                }
                if (login != null)
                {
                    if (login.Result != null)
                    {
                        if (!string.IsNullOrWhiteSpace(login.Result.Qid))
                        {
                            CommonResult<MatchRespond> matchRespond =
                                GlobalModel.Instance.JaldaTo.GetNextMatch(new MatchEntity() { Qid = login.Result.Qid });
                            if (matchRespond != null && matchRespond.Exception == null)
                            {
                                if (matchRespond.Result != null)
                                {
                                    if (matchRespond.Result.Code == EnumRespondType.Success)
                                    {
                                        // New entries are added only when a local service exists,
                                        // since the ignore check runs against it.
                                        foreach (MatchRespondEntity matchRespondEntity in
                                            matchRespond.Result.Result.Where(
                                            matchRespondEntity =>
                                            !this.Matches.Exists(o => o.Mid == matchRespondEntity.Mid)))
                                        {
                                            if (this.LocalServiceModel != null)
                                            {
                                                if (!this.LocalServiceModel.UserMatchModel.CheckIgnore(login.Result.Qid, matchRespondEntity.Mid))
                                                {
                                                    this.Matches.Add(matchRespondEntity);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The whole list is filtered again so that matches stored locally
                            // since the last pass, such as typed once-only matches, drop out.
                            // ServerEvent then wakes InnerServer, which StartServer starts on
                            // first use.
                            if (this.Matches.Count > 0)
                            {
                                this.Matches = this.Matches.FindAll(o =>
                                    this.LocalServiceModel != null &&
                                    !this.LocalServiceModel.UserMatchModel.CheckIgnore(login.Result.Qid, o.Mid));
                                this.ServerEvent.Set();
                                this.StartServer();
                            }
                            Thread.Sleep(AsynDelay);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes effect when InnerAsyn next wakes; Asyn or a successful login clears it.
        /// </summary>
        public void Pause()
        {
            this.IsPause = true;
        }

        /// <summary>
        /// Sets IsDisposed, which the loops check, then disposes the wait-upload store, aborts the
        /// polling thread and disposes the countdown. Every exception is swallowed, so disposal
        /// does not throw.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.IsDisposed = true;
                if (this.WaitUploadModel != null)
                {
                    this.WaitUploadModel.Dispose();
                }
                if (this.Thread != null && this.Thread.ThreadState != System.Threading.ThreadState.Stopped)
                {
                    try
                    {
                        this.Thread.Abort();
                    }
                    catch
                    {

                    }
                }
                if (this.CountDownModel != null)
                {
                    this.CountDownModel.Dispose();
                }
            }
            catch (Exception)
            {

            }
        }

        public CommonState ServerState { get; private set; }

        private LocalService.Base.LocalServiceModel LocalServiceModel { get; set; }
        /// <summary>
        /// ServerState is set to Doing and nothing here sets it back, so later calls return without
        /// starting a second selection thread.
        /// </summary>
        protected virtual void StartServer()
        {
            if (this.ServerState == CommonState.Doing)
            {
                return;
            }
            this.ServerState = CommonState.Doing;
            Thread thread = new Thread(this.InnerServer);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Waits on ServerEvent and picks the earliest eligible match under SyncRoot. While the
        /// pick is the current match or has a lower Priority than it, the loop polls again each
        /// second. Once a new match is chosen, ServerEvent is reset, so selection waits until the
        /// countdown completes or Reset runs.
        /// </summary>
        private void InnerServer()
        {
            try
            {
                while (true)
                {
                    this.ServerEvent.WaitOne();
                    lock (SyncRoot)
                    {
                        DalneTo.Model.TimeService.TimeService service = DalneTo.Model.TimeService.TimeService.Instance;
                        DateTime time = service.Now();
                        DateTime nowStart = time;
                        // A match is eligible only if it starts no later than 23:59:59 today.
                        DateTime nowEnd = new DateTime(nowStart.Year, nowStart.Month, nowStart.Day, 23, 59, 59);
                        List<MatchRespondEntity> currentMatch = Matches.FindAll(o =>
                        {
                            bool isNowTime = o.StartTime <= nowEnd;
                            // A match whose start has already passed is dropped when its
                            // ProvideTime is in this year or later and before now. Ignored and
                            // already Matched matches are dropped as well.
                            if (!(o.StartTime >= nowStart))
                            {
                                if (o.ProvideTime.Year >= time.Year && o.ProvideTime < nowStart)
                                {
                                    isNowTime = false;
                                }
                            }
                            return isNowTime && (!IgnoreList.Exists(k => k == o.Mid)) && !o.Matched;
                        });
                        currentMatch = currentMatch.OrderBy(o => o.StartTime).ToList();
                        if (currentMatch.Count > 0)
                        {
                            // Closes MatchEvent so InnerAsyn stops polling until a result is
                            // recorded or Reset runs.
                            this.MatchEvent.Reset();
                            MatchRespondEntity m = currentMatch[0];

                            if (this.CurrentMatch != null)
                            {
                                if (this.CurrentMatch.Mid == m.Mid)
                                {
                                    Thread.Sleep(1000);
                                    continue;
                                }
                                if (m.Priority < this.CurrentMatch.Priority)
                                {
                                    Thread.Sleep(1000);
                                    continue;
                                }
                            }
                            this.ServerEvent.Reset();
                            // The sleep step is a tenth of the time left beyond the 30-second
                            // lead, in milliseconds. For a start 330 s away, (330-30)*1000/10 =
                            // 30000 ms. The loop below then sleeps 30 s at a time until at most
                            // 30+30 = 60 s remain. A start within 30 s gives zero or less and
                            // skips the wait.
                            int sleepTimes = (int)((m.StartTime - nowStart).TotalSeconds - AsynDelay / 1000) * 1000 / 10;
                            if (sleepTimes > 0)
                            {
                                while (true)
                                {
                                    if ((m.StartTime - service.Now()).TotalSeconds <= (AsynDelay / 1000) + sleepTimes / 1000)
                                    {
                                        break;
                                    }
                                    Thread.Sleep(sleepTimes);
                                }
                            }
                            int second = (int)(m.StartTime - service.Now()).TotalSeconds;
                            // A start that has already passed still gets a 10-second countdown
                            // rather than none.
                            if (second <= 0)
                            {
                                second = 10;
                            }
                            // Marking it Matched keeps the next selection pass from picking it
                            // again.
                            CurrentMatch = m;
                            CurrentMatch.Matched = true;
                            this.CountDownModel = new CountDownModel(second);
                            this.CountDownModel.Start();
                            // Subscribers receive the match together with its running countdown.
                            // Through the CountDownModel setter, that countdown's completion calls
                            // _countDownModel_Completed.
                            OnMatchAction(new TyEventArgs<MatchActionArgs>(new MatchActionArgs() { Entity = CurrentMatch, CountDown = this.CountDownModel }));
                        }
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                LogModel.Instance.WriteLog(LogType.Error, ex);
            }
        }


        /// <summary>
        /// Loads the match text into TypeData in Match mode and tags it with CurrentMatch.Hash, the
        /// value that TypeStart and TypeEnd compare against. It then reopens selection.
        /// CurrentMatch must still be set when the countdown ends.
        /// </summary>
        private void _countDownModel_Completed(object sender, EventArgs e)
        {
            DalneTo.Data.TypeData.Instance.SetTypeInfo(new TypeInfoArgs()
            {
                Id = CurrentMatch.SwNumber.ToString(),
                Aritle = CurrentMatch.Content,
                Title = CurrentMatch.Title,
                Priority = CurrentMatch.Priority,
                Difficulty = CurrentMatch.Difficulty
            });
            DalneTo.Data.TypeData.Instance.TypeInfo.MatchMode = DalneTo.Data.MatchMode.Match;
            DalneTo.Data.TypeData.Instance.TypeInfo.HashCode = CurrentMatch.Hash;
            this.ServerEvent.Set();
        }

        private void _countDownModel_ChanageCurrentTime(object sender, TyEventArgs<int> e)
        {
        }

        /// <summary>
        /// Abandons the current match: it is marked Matched, added to IgnoreList so selection skips
        /// it, and stored locally. The countdown is then disposed, and both events are set so
        /// selection and polling resume.
        /// </summary>
        public void Reset()
        {
            if (this.CurrentMatch != null)
            {
                this.CurrentMatch.Matched = true;
                this.IgnoreList.Add(this.CurrentMatch.Mid);
                this.LocalServiceModel.UserMatchModel.Insert(this.CurrentMatch);
            }
            this.CurrentMatch = null;
            if (this.CountDownModel != null)
            {
                this.CountDownModel.Dispose();
                this.CountDownModel = null;
            }
            this.ServerEvent.Set();
            this.MatchEvent.Set();
        }

        public event EventHandler<TyEventArgs<MatchActionArgs>> MatchAction;
        protected virtual void OnMatchAction(TyEventArgs<MatchActionArgs> e)
        {
            this.MatchAction?.Invoke(this, e);
        }

        private ILoginModel<LoginEntity> _loginModel;

        /// <summary>
        /// The setter moves the ChangeState handler from the old model to the new one, so only the
        /// current login's state changes reach _loginModel_ChangeState. A null model pauses
        /// polling.
        /// </summary>
        protected ILoginModel<LoginEntity> LoginModel
        {
            get { return _loginModel; }
            set
            {
                if (_loginModel != null)
                {
                    _loginModel.ChangeState -= _loginModel_ChangeState;
                }
                _loginModel = value;
                if (_loginModel != null)
                {
                    _loginModel.ChangeState += _loginModel_ChangeState;
                }
                else
                {
                    this.IsPause = true;
                }
            }
        }


        /// <summary>
        /// Created on first read; the setter lets another IMatchService replace the shared
        /// instance.
        /// </summary>
        public static IMatchService Instance
        {
            get { return _instance ?? (_instance = new MatchService()); }
            set { _instance = value; }
        }

        private static IMatchService _instance;

        private Thread Thread { get; set; }


        private bool IsPause { get; set; }

        public MatchRespondEntity CurrentMatch { get; private set; }

        private List<string> IgnoreList { get; set; }

        private DalneTo.Base.CountDownModel _countDownModel;
        /// <summary>
        /// The setter detaches the handlers from the outgoing countdown and attaches them to the
        /// new one, so a replaced countdown no longer drives _countDownModel_Completed.
        /// </summary>
        private DalneTo.Base.CountDownModel CountDownModel
        {
            get
            {
                return _countDownModel;
            }
            set
            {
                if (_countDownModel != null)
                {
                    _countDownModel.Completed -= _countDownModel_Completed;
                    _countDownModel.ChanageCurrentTime -= _countDownModel_ChanageCurrentTime;
                }
                _countDownModel = value;
                if (_countDownModel != null)
                {
                    _countDownModel.Completed += _countDownModel_Completed;
                    _countDownModel.ChanageCurrentTime += _countDownModel_ChanageCurrentTime;
                }
            }
        }
        private bool IsDisposed { get; set; }
        private List<MatchRespondEntity> Matches { get; set; }
        /// <summary>
        /// Both events start signalled, so the first waits in InnerServer and InnerAsyn pass at
        /// once. Being manual-reset, they stay open until reset explicitly.
        /// </summary>
        private ManualResetEvent ServerEvent = new ManualResetEvent(true);
        private ManualResetEvent MatchEvent = new ManualResetEvent(true);
        /// <summary>
        /// A non-generic queue of AchievementEntity objects, touched only while UploadSync is held.
        /// </summary>
        private Queue WaitUpload { get; set; }

        public DalneTo.LocalService.Model.WaitUploadModel WaitUploadModel { get; private set; }
    }
}
