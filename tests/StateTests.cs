/*
 * Exercises the program's start-up and its local storage on real SQLite files in a temporary
 * directory. The constructor runs start-up once per process, and every test then works on the
 * singletons it leaves behind (MainInitModel, GlobalModel, CategoryModel) and on the databases it
 * created. Because of that, tests record counts before acting and compare differences rather than
 * absolute numbers. A fake signed-in login is installed around the tests that need a current user
 * and reset to null afterwards. For the time tests, a local UDP socket answering through Answer
 * plays the time server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Data.SQLite;
using System.Text;
using System.Threading;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Entity.RequestEntity;
using DalneTo.Entity.RespondEntity;
using DalneTo.EnvironmentModel;
using DalneTo.Interface;
using DalneTo.LocalService.Entity;
using DalneTo.Model;
using DalneTo.Model.Login;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Start-up, settings and the local databases.
    /// </summary>
    public class StateTests
    {
        /// <summary>
        /// Static, so one directory name is drawn per process and shared by every instance xUnit
        /// creates for this class's tests.
        /// </summary>
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit builds a new instance for each test, but Dir is static. Only the first
        /// construction finds the directory missing, so logging, the working path and start-up are
        /// set up once and later instances skip straight on.
        /// </summary>
        public StateTests()
        {
            if (!Directory.Exists(Dir))
            {
                Directory.CreateDirectory(Dir);
                LogModel.Instance = new LogModel(Dir);
                GlobalModel.Instance.WorkingPath = Dir;
                // Points the time server at the loopback address, where the time test below
                // listens on port 123.
                GlobalModel.Instance.Config.TimeServer = "127.0.0.1";
                // Start-up must report success, or every test of this class fails in its
                // constructor.
                Assert.True(Start());
            }
        }

        /// <summary>
        /// Runs MainInitModel's asynchronous start-up and blocks until it reports. The handler is
        /// attached before Asyn so a quick completion is not missed, and the wait fails its
        /// assertion after 60 s. The handler is removed afterwards so a second call, as in
        /// StartAgain, does not leave two handlers writing result.
        /// </summary>
        private static bool Start()
        {
            var done = new ManualResetEvent(false);
            bool result = false;
            // result is written before done is set, so once WaitOne returns, the value read below
            // is the one reported.
            EventHandler<TyEventArgs<bool>> handler = (s, e) => { result = e.Result; done.Set(); };
            MainInitModel.Instance.AsynCompleted += handler;
            MainInitModel.Instance.Asyn();
            Assert.True(done.WaitOne(60000));
            MainInitModel.Instance.AsynCompleted -= handler;
            return result;
        }

        [Fact]
        public void StartUp_CreatesEncryptedDatabasesTablesAndAnArticleConfig()
        {
            // Backslashes become forward slashes so the path also works where '/' is the only
            // separator.
            string dataDir = MainInitModel.Instance.SqliteModel.DataBasePath.Replace('\\', '/');
            foreach (var db in new[] { TySqliteModel.DataBaseName, "LocalService.db" })
            {
                // An unencrypted SQLite file begins with the 16-byte header "SQLite format 3"
                // followed by a NUL. Comparing the first 15 bytes means any other content there,
                // such as an encrypted file has, passes the inequality.
                var head = new byte[15];
                using (var file = File.OpenRead(Path.Combine(dataDir, db)))
                    file.Read(head, 0, head.Length);
                Assert.NotEqual("SQLite format 3", Encoding.ASCII.GetString(head));
            }
            // Each listed table must appear exactly once in sqlite_master after start-up.
            foreach (var table in new[] { "_Score_Table", "_Type_Category_List", "_Type_Text", "_Type_Collection_Article",
                                          "_Type_My_Article", "_Type_ArticleSingle_Info", "_Type_Useful_Wrong", "_Dic_List" })
            {
                using (var cmd = SqlLiteHelper.CreateCommand("select count(*) from sqlite_master where type='table' and name=@name",
                                                             new System.Data.SQLite.SQLiteParameter("@name", table)))
                    Assert.Equal(1L, Convert.ToInt64(cmd.ExecuteScalar()));
            }
            // Start-up is expected to have written at least one article config row.
            Assert.NotEmpty(MainInitModel.Instance.SqliteModel.GetTypeArticleSingleInfo().GetModelList(""));
            // The machine key set by start-up is what the next test carries into the config.
            Assert.False(string.IsNullOrEmpty(FormInfo.MachineKey));
        }

        [Fact]
        public void StartAgain_KeepsTheLocalServiceDatabaseOfTheSameMachine()
        {
            // A row written into the local service database before the restart. Its hex Guid id
            // holds no quote, so the concatenated filter below stays well formed.
            var match = new UserMatchEntity { Id = Guid.NewGuid().ToString("N"), UserId = "u1", MId = "m1", Mode = 1 };
            Assert.True(match.Add());
            // The key is kept in the config and cleared in FormInfo, so the second start-up must
            // take it from the config. The row must still be there afterwards, so start-up has to
            // reopen the existing database rather than replace it.
            GlobalModel.Instance.Config.MachineKey = FormInfo.MachineKey;
            FormInfo.MachineKey = "";   // as in a new process
            Assert.True(Start());
            Assert.Equal(1, new UserMatchEntity().GetList("Id='" + match.Id + "'").Tables[0].Rows.Count);
        }

        /// <summary>
        /// A fixed signed-in login: user "u", Qid "q1", state Success. Its events are never raised
        /// and Login does nothing. It is installed as GlobalModel's current login by the tests that
        /// need a user, and reset to null in their finally blocks so later tests see no login.
        /// </summary>
        private class SignedIn : ILoginModel<LoginEntity>
        {
            public DateTime LoginTime { get { return DateTime.Now; } }
            public LoginEntity LoginEntity { get { return new LoginEntity { UserName = "u" }; } }
            public LoginRespond GetRepondEntity() { return new LoginRespond { Result = new LoginRespondEntity { Qid = "q1" } }; }
            public CommonState State { get { return CommonState.Success; } }
            public string CurrentQId { get { return "q1"; } }
            public void Login() { }
            public void SetDisplayName(string displayName) { }
            public event EventHandler<TyEventArgs<CommonState>> ChangeState;
            public event EventHandler<TyEventArgs<LoginRespond>> Completed;
            public event EventHandler<TyEventArgs<string>> ChangeDisplayName;
            public void Dispose() { }
        }

        [Fact]
        public void InsertNoUpload_KeepsOneWaitingUploadPerArticleHash()
        {
            GlobalModel.Instance.CurrentLoginModel = new SignedIn();
            try
            {
                // Both inserts share one hash but carry different checksums. Exactly one row
                // counted afterwards shows that a second insert for the same hash does not add
                // another waiting row.
                string hash = Guid.NewGuid().ToString("N");
                for (int i = 0; i < 2; i++)
                    MainInitModel.Instance.LocalService.InsertNoUpload(
                        new AchievementEntity { Qid = "q1", Hash = hash, CheckSum = Guid.NewGuid().ToString("N") }, "achievement");
                Assert.Equal(1, new WaitUploadEntity().GetList("Hash='" + hash + "'").Tables[0].Rows.Count);
            }
            finally
            {
                // Cleared even on failure, since the login model is global and other tests expect
                // none.
                GlobalModel.Instance.CurrentLoginModel = null;
            }
        }

        [Fact]
        public void InsertData_ComesBackInTheDayMonthYearAndAllQueries()
        {
            var model = MainInitModel.Instance.SqliteModel;
            var now = DateTime.Now;
            // Counts are taken before the insert because other tests add rows to the same
            // database. Yesterday's count is the control: a row dated now must not change it.
            long yesterday = model.GetTodayTypeCount(now.AddDays(-1));
            long day = model.GetTodayTypeCount(now), month = model.GetMonthTypeCount(now),
                 year = model.GetYearTypeCount(now), all = model.GetAllTypeCount();
            bool inserted = false;
            // The flag is checked without waiting, so InsertDataCompleted must have been raised by
            // the time InsertTypeText returns.
            EventHandler<TyEventArgs<bool>> handler = (s, e) => inserted = e.Result;
            model.InsertDataCompleted += handler;
            var info = new TypeInfo { Id = "7", Title = "春晓", Text = "春眠不觉晓", HashCode = Guid.NewGuid().ToString("N") };
            // 88.5 is the speed the row queries read back and "KEY" the machine key. info supplies
            // the hash, id and title.
            model.InsertData(now, 88.5, 6.2, 2.1, 1, 0, 3, 11, info.Id, info, "KEY");
            model.InsertTypeText(now, info);
            model.InsertDataCompleted -= handler;
            Assert.True(inserted);
            Assert.Equal(day + 1, model.GetTodayTypeCount(now));
            Assert.Equal(month + 1, model.GetMonthTypeCount(now));
            Assert.Equal(year + 1, model.GetYearTypeCount(now));
            Assert.Equal(all + 1, model.GetAllTypeCount());
            Assert.Equal(yesterday, model.GetTodayTypeCount(now.AddDays(-1)));

            // Each of the four score queries (day, month, year, all) is asked for 100 rows with a
            // second argument of 0. In each, the first row must be the one just inserted, carrying
            // the info's HashCode, Id and Title, the 88.5 speed, the current month and the "KEY"
            // machine key in the columns named below.
            foreach (var table in new[] { model.GetTotalTypeScroe(now, 100, 0), model.GetMonthTypeScroe(now, 100, 0),
                                          model.GetYearTypeScroe(now, 100, 0), model.GetAllTypeScroe(100, 0) })
            {
                var row = table.Rows[0];   // newest first
                Assert.Equal(info.HashCode, row["文章标识"]);
                Assert.Equal("7", row["段号"]);
                Assert.Equal("春晓", row["标题"]);
                Assert.Equal(88.5, Convert.ToDouble(row["速度"]));
                Assert.Equal(now.Month, Convert.ToInt32(row["month"]));
                Assert.Equal("KEY", row["machineKey"]);
            }
            // The text stored by InsertTypeText is found again by the article hash.
            Assert.Equal("春眠不觉晓", model.GetTotalTypeText(info.HashCode));
            // With all+1 rows in the table, passing all+1 as the second argument lands past the
            // last row whether it counts rows or pages of 100, so nothing comes back.
            Assert.Empty(model.GetAllTypeScroe(100, (int)(all + 1)).Rows);

            // The newest row's index column identifies the inserted row. Deleting it brings the
            // total back to its starting value, so the test leaves no extra row behind.
            string id = model.GetAllTypeScroe(1, 0).Rows[0]["索引"].ToString();
            Assert.True(model.Delete(id));
            Assert.Equal(all, model.GetAllTypeCount());
        }

        [Fact]
        public void Settings_SavedAndLoadedAgain_AndABrokenFileGivesDefaults()
        {
            var configModel = GlobalModel.Instance.ConfigModel;
            var config = GlobalModel.Instance.Config;
            // Two values are changed on the shared config and must come back from the saved
            // FormInfo file. The F4 hotkey, left untouched, must survive the same round trip.
            config.LimitCount = 123;
            config.HistorySize = new System.Drawing.Size(640, 480);
            Assert.True(configModel.ConfigSave(ConfigType.FormInfo));
            var loaded = configModel.ConfigLoad<Config>(ConfigType.FormInfo);
            Assert.Equal(123, loaded.LimitCount);
            Assert.Equal(System.Windows.Forms.Keys.F4, loaded.F4Global.Key);
            Assert.Equal(640, loaded.HistorySize.Width);

            // Record goes through the same save and load under its own ConfigType.
            GlobalModel.Instance.Record.TotalDays = 9;
            Assert.True(configModel.ConfigSave(ConfigType.Record));
            Assert.Equal(9, configModel.ConfigLoad<DalneTo.Data.Record>(ConfigType.Record).TotalDays);

            // The theme file is overwritten with text that is not JSON. Loading it must not throw
            // and must give a Theme whose ProgressBack equals a new Theme's.
            File.WriteAllText(configModel.GetConfigPath(ConfigType.Theme).Replace('\\', '/'), "{ not json");
            Assert.Equal(new Theme().ProgressBack, configModel.ConfigLoad<Theme>(ConfigType.Theme).ProgressBack);
        }

        [Fact]
        public void Config_RaisesItsChangeEventOnlyWhenTheValueChanges()
        {
            // A fresh Config, not the shared one, so no other subscriber hears these changes.
            var config = new Config();
            var seen = new List<bool>();
            config.ChangeIsSub += (s, e) => seen.Add(e.Result);
            // The second assignment of the same value raises nothing, so three assignments yield
            // two events.
            config.IsSub = true;
            config.IsSub = true;
            config.IsSub = false;
            Assert.Equal(new[] { true, false }, seen);
        }

        [Fact]
        public void CategoryStatistics_AverageTheInsertedRowsOfOneType()
        {
            var model = MainInitModel.Instance.SqliteModel;
            // Two rows of the 数字 type, assumed to be the only rows of that type in this process's
            // database. The expected figures follow from them: typeCount 50+50 = 100, speed
            // (100+60)/2 = 80, hg 5+5 = 10 over 100 gives 0.1, cz 1+1 = 2 over 100 gives 0.02.
            foreach (var speed in new[] { 100.0, 60.0 })
                model.AddCategory(new _Type_Category_List
                {
                    articletype = (int)ArticleType.数字, speed = speed, jj = 5, mc = 2, jz = 90, hg = 5, cz = 1, typeCount = 50, typeDate = DateTime.Now
                });
            // The statistics are recomputed asynchronously; the wait ends on completion or after
            // 10 s.
            var done = new ManualResetEvent(false);
            CategoryModel.Instance.AsynCompleted += (s, e) => done.Set();
            CategoryModel.Instance.Asyn();
            done.WaitOne(10000);
            var info = CategoryModel.Instance.GetScroeInfo(ArticleType.数字);
            Assert.Equal(2, info.TypeCount);
            Assert.Equal(100, info.TypeLength);
            Assert.Equal(80.0, info.PerSpeed);
            Assert.Equal(0.1, info.PerHgPer, 6);
            Assert.Equal(0.02, info.PerCzPer, 6);
            // The expected score is the product written in the assertion, compared to 6 decimal
            // places.
            Assert.Equal(0.9 * 0.98 * 0.9 * 80, info.Scroe.Scroe.Value, 6);
            // The 赛文 type has no rows here, so its score value stays null.
            Assert.Null(CategoryModel.Instance.GetScroeInfo(ArticleType.赛文).Scroe.Scroe);
        }

        [Fact]
        public void SplitePage_CountsPagesAndKeepsTheIndexWithinThem()
        {
            var loaded = new List<int>();
            var indexes = new List<int>();
            var counts = new List<int>();
            // 250 items at 100 per page make 3 pages, the partial last page included. The callback
            // records each page number loaded, counting from 1.
            var page = new SplitePageModel(250, 100, loaded.Add);
            page.ChangePageIndex += (s, e) => indexes.Add(e.Result);
            page.ChangePageCount += (s, e) => counts.Add(e.Result);
            Assert.Equal(3, page.PageCount);
            // Traced through the calls below. LoadCurrent loads page 1 with no index event.
            // LoadIndex(2) loads and reports 2. LoadIndex(9) is held to the last page, loading and
            // reporting 3. A total of 90 leaves one page, reported through the count event, and
            // the index goes back to 1 and is reported. The final LoadCurrent then loads page 1.
            page.LoadCurrent();
            page.LoadIndex(2);
            page.LoadIndex(9);
            page.TotalCount = 90;
            page.LoadCurrent();
            Assert.Equal(new[] { 1, 2, 3, 1 }, loaded);
            Assert.Equal(new[] { 2, 3, 1 }, indexes);
            Assert.Equal(new[] { 1 }, counts);
        }

        [Fact]
        public void ResultsHelper_RunsACommandOnItsOwnConnection_AndAScalarQueryWithoutError()
        {
            // Built from the connection string rather than a parameter list. A count is never
            // negative, so this only checks that the command runs.
            using (var cmd = SqlLiteHelper.CreateCommand("select count(*) from _Score_Table", SqlLiteHelper.ConnString))
                Assert.True(Convert.ToInt64(cmd.ExecuteScalar()) >= 0);
            string error;
            // GetSingle reports failures through the out parameter; an empty string means the
            // query ran.
            Assert.NotNull(SqlLiteHelper.GetSingle(out error, "select count(*) from _Score_Table"));
            Assert.Equal("", error);
        }

        [Fact]
        public void LocalServiceReaders_CloseTheConnectionTheyOpen()
        {
            var service = MainInitModel.Instance.LocalService.LocalService;
            int thread = Thread.CurrentThread.ManagedThreadId;
            var opened = new List<SQLiteConnection>();
            // Only connections opened on this thread are counted, so connections opened by
            // background work elsewhere in the process do not change the total.
            SQLiteConnectionEventHandler count = (s, e) =>
            {
                if (Thread.CurrentThread.ManagedThreadId == thread && e.EventType == SQLiteConnectionEventType.Opened)
                    opened.Add((SQLiteConnection)s);
            };
            // SQLiteConnection.Changed is a static event for every connection in the process. It
            // is removed in finally so it stops collecting for later tests.
            SQLiteConnection.Changed += count;
            try
            {
                // Three calls, each expected to open exactly one connection: a plain read, a
                // parameterised read, and a query on a table that does not exist, which must
                // throw. After the readers are disposed and the failure has surfaced, every
                // connection opened must be closed.
                using (var reader = service.ExecuteReader("select count(*) from tblUserMatch"))
                    Assert.True(reader.Read());
                using (var reader = service.ExecuteReader("select count(*) from tblUserMatch where Mode=@Mode", new SQLiteParameter("@Mode", 1)))
                    Assert.True(reader.Read());
                Assert.ThrowsAny<Exception>(() => service.ExecuteReader("select x from tblNone where Mode=@Mode", new SQLiteParameter("@Mode", 1)));
                Assert.Equal(3, opened.Count);
                Assert.All(opened, c => Assert.Equal(System.Data.ConnectionState.Closed, c.State));
            }
            finally
            {
                SQLiteConnection.Changed -= count;
            }
        }

        [Fact]
        public void InsertLoginHistory_ReturnsTheRowForANewAndARepeatedLogin()
        {
            GlobalModel.Instance.CurrentLoginModel = new SignedIn();
            try
            {
                // The same respond is stored twice, first with the save-password flag set and then
                // without it. The row returned for the repeat carries the user name "u", which
                // only the fake's LoginEntity holds, and SavePassword 0 from the second call.
                var respond = new SignedIn().GetRepondEntity();
                MainInitModel.Instance.LocalService.InsertLoginHistory(respond, true);
                var again = MainInitModel.Instance.LocalService.InsertLoginHistory(respond, false);
                Assert.Equal("u", again.UserName);
                Assert.Equal(0, again.SavePassword);
            }
            finally
            {
                GlobalModel.Instance.CurrentLoginModel = null;
            }
        }

        /// <summary>
        /// Answers one SNTP request with the given time as the server's receive time.
        /// </summary>
        private static void Answer(UdpClient server, DateTime sent)
        {
            // Accepts a request from any sender and answers to the address it came from.
            var remote = new IPEndPoint(IPAddress.Any, 0);
            server.Receive(ref remote);
            var answer = new byte[48];
            answer[0] = 0x1C;   // version 3, server
            // Whole seconds since the NTP epoch; any fraction is dropped by the cast.
            uint seconds = (uint)(sent - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            // Written big-endian into bytes 32 to 35, the seconds field of the receive timestamp.
            // For i = 0 the shift is 24 and takes the top byte; for i = 3 it is 0 and takes the
            // lowest. The fraction and every other timestamp stay zero.
            for (int i = 0; i < 4; i++) answer[32 + i] = (byte)(seconds >> (24 - 8 * i));
            server.Send(answer, answer.Length, remote);
        }

        [Fact]
        public void TimeService_SetsTheClockFromAnAnswerAnHourOff()
        {
            // A fresh log directory, so the file read at the end holds only this run's entries.
            string log = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            LogModel.Instance = new LogModel(log);
            using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123)))
            {
                new Thread(() =>
                {
                    // Answers every request with a time one hour ahead until the socket is
                    // disposed at the end of the using block. Receive then throws, which ends the
                    // background thread.
                    try { while (true) Answer(server, DateTime.UtcNow.AddHours(1)); }
                    catch (Exception) { }   // the socket is closed
                }) { IsBackground = true }.Start();
                // The outcome is read afterwards from the log file named after today's date in the
                // fresh directory.
                DalneTo.Model.TimeService.TimeService.Instance.SetLocalTime();
            }
            Assert.Contains("设置本地时间成功", File.ReadAllText(Path.Combine(log, DateTime.Now.ToString("yyyy-MM-dd") + ".Log")));
        }

        [Fact]
        public void SntpClient_ReadsTheServersReceiveTime_AndTimesOut()
        {
            // Port 0 lets the system choose a free port, read back on the next line.
            using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int port = ((IPEndPoint)server.Client.LocalEndPoint).Port;
                var sent = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc);
                // One answer only: the thread ends after the first request.
                var thread = new Thread(() => Answer(server, sent));
                thread.Start();
                var client = new SNTPTime.SNTPTimeClient("127.0.0.1", port.ToString());
                client.Connect();
                // The client reports the receive timestamp in local time. Whole seconds are sent,
                // so a fixed time without fractions compares equal.
                Assert.Equal(sent.ToLocalTime(), client.ReceiveTimestamp);
                // Joined before the second client runs, so nobody answers it. Its request waits
                // unread on the still-open socket, and Connect fails once the 300 ms timeout
                // passes.
                thread.Join();
                var silent = new SNTPTime.SNTPTimeClient("127.0.0.1", port.ToString()) { Timeout = 300 };
                Assert.ThrowsAny<SocketException>(() => silent.Connect());
            }
        }
    }
}
