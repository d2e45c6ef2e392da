/*
 * Checks small base pieces one at a time: Record's daily streak bookkeeping, TypeType text
 * formatting, ExcuteAsynModel completion, CountDownModel ticking, and LogModel's daily file.
 * ExcuteAsynModel is checked for success, for a returned error and for a thrown exception. Tests
 * that wait on background work block on a wait handle with a timeout rather than sleeping.
 */
using System;
using System.IO;
using System.Threading;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Interface;
using DalneTo.Model;
using Xunit;

namespace Tests
{
    public class BaseTests
    {
        [Fact]
        public void CompareDate_CountsStreakOnlyForYesterdayWithTyping()
        {
            // Typing was last done yesterday with three items, so the streak goes from 4 to 5,
            // total days from 9 to 10, and today's count resets to 0.
            var record = new DalneTo.Data.Record { TodayDate = DateTime.Now.AddDays(-1), TotayCount = 3, ContinuousDays = 4, TotalDays = 9 };
            record.CompareDate();
            Assert.Equal(5, record.ContinuousDays);
            Assert.Equal(10, record.TotalDays);
            Assert.Equal(0, record.TotayCount);

            record.CompareDate();   // same day: nothing changes
            Assert.Equal(5, record.ContinuousDays);

            // Three days back with some typing still raises total days, to 11.
            record.TodayDate = DateTime.Now.AddDays(-3);
            record.TotayCount = 1;
            record.CompareDate();   // a gap resets the streak
            Assert.Equal(0, record.ContinuousDays);
            Assert.Equal(11, record.TotalDays);
        }

        [Fact]
        public void TypeTypeToString_FormatsByValueType()
        {
            // A double value shows two decimals, so 123.456 becomes 123.46. A string value gets a
            // full-width colon between label and value. With 为空不显示 set, a zero integer yields an
            // empty string.
            Assert.Equal("速度123.46", new TypeType { 描述词 = "速度", 值类型 = 值类型.双精度, 关连值 = 123.456 }.ToString());
            Assert.Equal("输入法：拼音", new TypeType { 描述词 = "输入法", 值类型 = 值类型.字符串, 关连值 = "拼音" }.ToString());
            Assert.Equal("", new TypeType { 描述词 = "回改", 值类型 = 值类型.整型, 关连值 = 0, 为空不显示 = true }.ToString());
            Assert.Equal("回改0", new TypeType { 描述词 = "回改", 值类型 = 值类型.整型, 关连值 = 0 }.ToString());
        }

        [Fact]
        public void ExcuteAsynModel_ReportsResultAndError()
        {
            var done = new ManualResetEvent(false);
            TyEventArgs<int> got = null;
            // One done event serves all three runs, so it is reset before each, and got holds the
            // latest completion's arguments.
            var ok = new ExcuteAsynModel<int>(() => new CommonResult<int>(7, null));
            ok.ExcuteAsynCompleted += (s, e) => { got = e; done.Set(); };
            ok.Asyn();
            Assert.True(done.WaitOne(5000));
            Assert.Equal(7, got.Result);
            Assert.Equal(CommonState.Completed, ok.ModelState);

            // LogModel.Instance is pointed at a new temporary folder before the two failing runs.
            LogModel.Instance = new LogModel(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            done.Reset();
            var bad = new ExcuteAsynModel<int>(() => new CommonResult<int>(0, new TyException(new Exception("boom"), "E")));
            bad.ExcuteAsynCompleted += (s, e) => { got = e; done.Set(); };
            bad.Asyn();
            Assert.True(done.WaitOne(5000));
            Assert.Equal("boom", got.Exception.Message);
            Assert.Equal(CommonState.Error, bad.ModelState);

            done.Reset();
            // An exception thrown by the delegate ends in the same Error state and reaches the
            // handler just like a returned one.
            var thrown = new ExcuteAsynModel<int>(() => { throw new InvalidOperationException("thrown"); });
            thrown.ExcuteAsynCompleted += (s, e) => { got = e; done.Set(); };
            thrown.Asyn();
            Assert.True(done.WaitOne(5000));
            Assert.Equal("thrown", got.Exception.Message);
            Assert.Equal(CommonState.Error, thrown.ModelState);
        }

        [Fact]
        public void CountDown_TicksEachSecondThenCompletes()
        {
            var done = new ManualResetEvent(false);
            // Ticks are gathered in a concurrent queue since they may arrive off the test thread.
            // A count of 2 yields 1 then 0 before Completed fires.
            var seen = new System.Collections.Concurrent.ConcurrentQueue<int>();
            var countDown = new CountDownModel(2);
            countDown.ChanageCurrentTime += (s, e) => seen.Enqueue(e.Result);
            countDown.Completed += (s, e) => done.Set();
            countDown.Start();
            Assert.True(done.WaitOne(5000));
            Assert.Equal(new[] { 1, 0 }, seen.ToArray());
        }

        [Fact]
        public void LogModel_WritesTheDaysLogFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            new LogModel(dir).WriteLog(LogType.Error, new Exception("磁盘已满"), "额外");
            // The file sits in the given folder, is named by today's date plus .Log, and holds
            // both the exception message and the extra text.
            string text = File.ReadAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".Log"));
            Assert.Contains("磁盘已满", text);
            Assert.Contains("额外", text);
        }
    }
}
