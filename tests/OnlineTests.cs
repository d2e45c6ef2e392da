/*
 * Runs sign-in, user details, matches, result uploads and the update check through the program's
 * JaldaToModel client. The server is the JaldaToStandIn class from Stubs.Online, created for each
 * test on a free loopback port with two users. The constructor points ServicesUrl at that server
 * and turns automatic match fetching off. Dispose resets the match service, clears the login and
 * stops the server. SignIn attaches the completion handler before starting and then blocks until
 * the asynchronous login finishes. WaitFor polls a condition and asserts it, since most results
 * arrive from background work.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Entity.RequestEntity;
using DalneTo.Entity.RespondEntity;
using DalneTo.LocalService.Model;
using DalneTo.Model;
using DalneTo.Model.JaldaTo;
using DalneTo.Model.Login;
using DalneTo.Model.MatchService;
using DalneTo.Model.UpgradeBusiness;
using DalneTo.Presenter;
using DalneTo.View;
using Stubs.Online;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The online jobs through the program's own client (JaldaToModel over HTTP) against the
    /// stand-in service in stubs/online, started on a free loopback port for each test.
    /// </summary>
    public class OnlineTests : IDisposable
    {
        private readonly JaldaToStandIn _server;

        public OnlineTests()
        {
            new EngineTests();  // the shared start-up: working folder, MainInitModel, presenter, TypeSourceModel
            // Binding to port 0 lets the system choose a free port. The listener is stopped at
            // once so the server can bind that number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server = new JaldaToStandIn(port, "YOUR_SERVICE_KEY") { DataDir = GlobalModel.Instance.WorkingPath, MatchDelay = 3 };
            _server.AddUser("test", "123456");
            _server.AddUser("other", "654321");
            _server.Start();
            ((JaldaToConfig)GlobalModel.Instance.JaldaTo.Config).ServicesUrl = _server.BaseUrl;
            // Off, so signing in does not start a match. Only the match test turns it on.
            GlobalModel.Instance.Config.AutoGetMatch = false;
        }

        public void Dispose()
        {
            // Clears the match service and the current login so the next test starts without them,
            // then stops this test's server.
            MatchService.Instance.Reset();
            GlobalModel.Instance.CurrentLoginModel = null;
            _server.Stop();
        }

        private static LoginModel SignIn(string user, string password)
        {
            var model = new LoginModel(new LoginEntity { UserName = user, Md5Password = LoginEntity.EncryptPwd(password) });
            var done = new ManualResetEvent(false);
            model.Completed += (s, e) => done.Set();
            // Set as the current login before Login runs. Presenters and services created
            // afterwards read it from GlobalModel.
            GlobalModel.Instance.CurrentLoginModel = model;
            model.Login();
            // Waits up to 10 s and returns the model whatever state it reached, so callers can
            // assert Error as well as Success.
            Assert.True(done.WaitOne(10000));
            return model;
        }

        private static void WaitFor(Func<bool> condition, int seconds)
        {
            // Polls every 100 ms for up to the given seconds, then checks the condition once more
            // so a timeout fails the test.
            for (int i = 0; i < seconds * 10 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition());
        }

        [Fact]
        public void SignIn_KnownUserGetsDisplayName_WrongPasswordAndUnknownUserRefused()
        {
            var model = new LoginModel(new LoginEntity { UserName = "test", Md5Password = LoginEntity.EncryptPwd("123456") });
            string shown = null;
            var done = new ManualResetEvent(false);
            model.ChangeDisplayName += (s, e) => shown = e.Result;
            model.Completed += (s, e) => done.Set();
            model.Login();
            Assert.True(done.WaitOne(10000));
            Assert.Equal(CommonState.Success, model.State);
            // The display name arrives through the ChangeDisplayName event, carried in e.Result.
            Assert.Equal("test", shown);
            Assert.NotEqual("", model.CurrentQId);

            var refused = SignIn("test", "wrong");
            Assert.Equal(CommonState.Error, refused.State);
            // A refused sign-in keeps no response entity. SetDisplayName on it returns without
            // error.
            Assert.Null(refused.GetRepondEntity());
            refused.SetDisplayName("x");    // not signed in: nothing to rename, no error
            Assert.Equal(CommonState.Error, SignIn("nobody", "123456").State);
        }

        [Fact]
        public void SignIn_StartedAgainFromStateHandler_RunsAgain()
        {
            var model = new LoginModel(new LoginEntity { UserName = "test", Md5Password = LoginEntity.EncryptPwd("wrong") });
            int errors = 0;
            Exception failure = null;
            var done = new CountdownEvent(2);
            // On the first Error only, the handler starts Login again from inside the state
            // callback. CountdownEvent(2) then needs both runs to complete, and the first
            // exception either run reports is kept.
            model.ChangeState += (s, e) => { if (e.Result == CommonState.Error && ++errors == 1) model.Login(); };
            model.Completed += (s, e) => { failure = failure ?? e.Exception; done.Signal(); };
            model.Login();
            Assert.True(done.Wait(10000));
            Assert.Null(failure);
        }

        [Fact]
        public void MatchIgnoredLater_IsIgnoredAfterRestart()
        {
            SignIn("test", "123456");
            var match = new MatchRespondEntity { Mid = Guid.NewGuid().ToString("N"), Method = CompetitionMode.Once };
            MainInitModel.Instance.LocalService.UserMatchModel.Insert(match);
            // A second UserMatchModel over the same local service, initialised anew, must see the
            // first model's record.
            var restarted = new UserMatchModel(MainInitModel.Instance.LocalService);
            restarted.Init();
            match.Matched = true;
            restarted.Insert(match);
            // Inserting the same match with Matched set makes CheckIgnore report it as ignored for
            // the current user.
            Assert.True(restarted.CheckIgnore(GlobalModel.Instance.CurrentQId, match.Mid));
            restarted.Dispose();
        }

        [Fact]
        public void UserInfo_ShownSavedAndRefused_ThroughPresenter()
        {
            var notSignedIn = new FakeUserInfoView();
            SignIn("test", "wrong");
            // A refused sign-in is the current login here, and the presenter sets no user on the
            // view.
            new UserInfoPresenter(notSignedIn).PresenterInit();     // a refused sign-in shows nothing
            Assert.Null(notSignedIn.User);

            var login = SignIn("test", "123456");
            var view = new FakeUserInfoView();
            var presenter = new UserInfoPresenter(view);
            presenter.PresenterInit();
            Assert.Equal("test", view.User.DisplayName);
            // The detailed info is fetched in the background, so the test polls for it for up to
            // 10 s.
            WaitFor(() => view.Info != null, 10);

            view.Modify(new ModifyUserInfoEntity { DisplayName = "新昵称", Name = "张三", Phone = "", Address = "", Email = "a@b.cn" });
            WaitFor(() => view.Message != null, 10);
            Assert.Equal("保存成功", view.Message);
            // Saving also updates the display name in the signed-in model's response entity.
            Assert.Equal("新昵称", login.GetRepondEntity().Result.DisplayName);

            var again = new FakeUserInfoView();
            new UserInfoPresenter(again).PresenterInit();
            WaitFor(() => again.Info != null, 10);
            Assert.Equal("张三", again.Info.Name);
            Assert.Equal("a@b.cn", again.Info.Email);

            view.Message = null;    // the name set back to the one it had before is sent too
            view.Modify(new ModifyUserInfoEntity { DisplayName = "test", Name = "张三", Phone = "", Address = "", Email = "a@b.cn" });
            WaitFor(() => view.Message != null, 10);
            var reverted = new FakeUserInfoView();
            new UserInfoPresenter(reverted).PresenterInit();
            WaitFor(() => reverted.Info != null, 10);
            Assert.Equal("test", reverted.Info.DisplayName);

            view.Message = null;
            // The invalid address is refused with the email format message before anything is
            // saved.
            view.Modify(new ModifyUserInfoEntity { DisplayName = "新昵称", Name = "张三", Email = "not-an-email" });
            WaitFor(() => view.Message != null, 10);
            Assert.Equal("邮箱格式不正确", view.Message);
            presenter.Dispose();
        }

        [Fact]
        public void Match_OfferedCountedDownLoadedTypedAndUploaded_FailedUploadQueuedThenSent()
        {
            GlobalModel.Instance.Config.AutoGetMatch = true;
            MatchActionArgs action = null;
            var counted = new ManualResetEvent(false);
            IMatchService service = MatchService.Instance;
            service.MatchAction += (s, e) =>
            {
                action = e.Result;
                // The countdown is subscribed inside the offer handler, so the wait below covers
                // both the offer and the countdown.
                e.Result.CountDown.Completed += (o, a) => counted.Set();
            };
            SignIn("test", "123456");
            // Signing in with automatic fetching on brings the offer. The wait allows 40 s because
            // the server holds the match back first.
            Assert.True(counted.WaitOne(40000));
            WaitFor(() => TypeData.Instance.TypeInfo.Text == action.Entity.Content, 5);
            Assert.Equal(CompetitionMode.Once, service.CurrentMatch.Method);

            // Typing touches the clipboard, so it runs on an STA thread through RunSta.
            Action type = () => EngineTests.RunSta(() => EngineTests.Type(action.Entity.Content));
            type();
            WaitFor(() => _server.Achievements.Any(a => a["Mid"] == action.Entity.Mid), 15);

            // an upload that throws (no service address) ends its worker; the next result still goes up
            var config = (JaldaToConfig)GlobalModel.Instance.JaldaTo.Config;
            string url = config.ServicesUrl;
            config.ServicesUrl = null;
            TypeData.Instance.InitAll();
            type();
            // Waits until the failed upload is no longer Doing, then restores the address for the
            // next run.
            WaitFor(() => ((MatchService)service).UploadState != CommonState.Doing, 10);
            config.ServicesUrl = url;
            int uploaded = _server.Achievements.Count;
            TypeData.Instance.InitAll();
            type();
            WaitFor(() => _server.Achievements.Count > uploaded, 15);

            // With the server stopped, a direct upload returns an exception. The same entity is
            // then queued locally as not uploaded.
            _server.Stop();
            var entity = new AchievementEntity
            {
                Qid = GlobalModel.Instance.CurrentQId, Mid = action.Entity.Mid, Hash = action.Entity.Hash,
                Speed = 88.5, CheckSum = ToolModel.Instance.GetMd5Code(Guid.NewGuid().ToString())
            };
            Assert.NotNull(GlobalModel.Instance.JaldaTo.UploadAchievement(entity).Exception);
            MainInitModel.Instance.LocalService.InsertNoUpload(entity, "achievement");
            _server.Start();
            // After the restart, the queued entity is sent within 25 s, recognised by its random
            // checksum, and its speed arrives as the string 88.5.
            WaitFor(() => _server.Achievements.Any(a => a["CheckSum"] == entity.CheckSum), 25);
            Assert.Equal("88.5", _server.Achievements.Last()["Speed"]);
        }

        [Fact]
        public void UpdateCheck_FindsNewerVersionOnly()
        {
            // One above the running version: ShouldUpdate is true and CurrentEntity holds the
            // offered version.
            _server.VersionCode = FormInfo.VersionCode + 1;
            var model = new TyUpgradeModel();
            TyEventArgs<TyUpdateInfo> got = null;
            var done = new AutoResetEvent(false);
            model.GetCurrentCompleted += (s, e) => { got = e; done.Set(); };
            model.GetCurrent();
            Assert.True(done.WaitOne(10000));
            Assert.True(got.Result.ShouldUpdate);
            Assert.Equal(FormInfo.VersionCode + 1, model.CurrentEntity.VersionCode);

            _server.VersionCode = FormInfo.VersionCode;
            // The same version: ShouldUpdate is false and CurrentEntity is null. The auto-reset
            // event is reused for this second wait.
            model.GetCurrent();
            Assert.True(done.WaitOne(10000));
            Assert.False(got.Result.ShouldUpdate);
            Assert.Null(model.CurrentEntity);
        }

        private class FakeUserInfoView : IUserInfoView
        {
            public LoginRespondEntity User;
            public UserInfoRespondEntity Info;
            /// <summary>
            /// Volatile because WaitFor polls it on the test thread while the presenter may set it
            /// from its worker.
            /// </summary>
            public volatile string Message;

            public event EventHandler<UIEventArgs<UserInfoEnum>> UICommand;

            public void Modify(ModifyUserInfoEntity entity)
            {
                // Sends the entity as the single command argument of a Modify command.
                UICommand(this, new UIEventArgs<UserInfoEnum> { CommandType = UserInfoEnum.Modify, CommandArgs = new object[] { entity } });
            }

            public void ShowMessage(string msg) { Message = msg; }
            public void SetState(CommonState state) { }
            public void SetUserEntity(LoginRespondEntity loginRespondEntity) { User = loginRespondEntity; }
            public void CloseForm() { }
            public void SetUserInfo(UserInfoRespondEntity userInfo) { Info = userInfo; }
            public void SetStateText(string msg) { }
        }
    }
}
