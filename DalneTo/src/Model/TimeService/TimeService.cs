/*
 * A process-wide singleton created by the static constructor. On creation it builds an SNTP client
 * for the configured time server and checks the clock on a background thread. If the server time
 * differs from local time by more than 30 seconds, SetLocalTime queries the server again and
 * writes that reading into the system clock. Dispose only raises a flag that turns later
 * SetLocalTime calls into no-ops. Now simply returns the local DateTime.Now.
 */
using System;
using System.Threading;
using DalneTo.Interface;

namespace DalneTo.Model.TimeService
{
    public class TimeService : IDisposable
    {
        public static TimeService Instance { get; set; }

        static TimeService()
        {
            Instance = new TimeService();
        }
        private Boolean IsDispose { get; set; }
        public SNTPTime.SNTPTimeClient Client { get; private set; }

        private TimeService()
        {
            // Init also runs when called again later, replacing Client and starting another
            // background check.
            Init();
        }

        public void Init()
        {
            try
            {
                Client = new SNTPTime.SNTPTimeClient(GlobalModel.Instance.Config.TimeServer, "123");
                // The connection and comparison run off the caller's thread, so creating the
                // singleton does not wait on the network. Errors there are only logged.
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        if (Client != null)
                        {
                            Client.Connect();
                            // The 30-second tolerance decides whether to act at all. SetLocalTime
                            // connects again, so the clock receives that later reading, not this
                            // one.
                            if (Math.Abs((Client.ReceiveTimestamp - DateTime.Now).TotalSeconds) > 30)
                            {
                                SetLocalTime();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogModel.Instance.WriteLog(LogType.Error, ex);
                    }
                });
                thread.Start();
            }
            catch (Exception e)
            {
                // Covers failures to create the client or start the thread. Client may then be
                // null, and the checks on it skip the work.
                LogModel.Instance.WriteLog(LogType.TimeServiceError, e, "获取阿里云时间服务器失败");
            }
        }

        public DateTime Now()
        {
            return DateTime.Now;
        }

        public CommonResult<Boolean> SetLocalTime()
        {
            if (!IsDispose)
            {
                try
                {
                    if (Client != null)
                    {
                        Client.Connect();
                        var now = Client.ReceiveTimestamp;
                        // Copies each date and time part of the received timestamp into the
                        // structure passed to the native clock setter.
                        var localTime = new SNTPTime.SNTPTimeClient.SystemTime()
                        {
                            wDay = (ushort)now.Day,
                            wDayOfWeek = (ushort)now.DayOfWeek,
                            wHour = (ushort)now.Hour,
                            wMiliseconds = (ushort)now.Millisecond,
                            wMinute = (ushort)now.Minute,
                            wMonth = (ushort)now.Month,
                            wSecond = (ushort)now.Second,
                            wYear = (ushort)now.Year
                        };
                        if (SNTPTime.SNTPTimeClient.SetLocalTime(ref localTime))
                        {
                            LogModel.Instance.WriteLog(LogType.Info, null, "设置本地时间成功！");
                        }
                    }
                }
                catch (Exception e)
                {
                    // Connection or clock-setting errors are logged and never reach the caller.
                    LogModel.Instance.WriteLog(LogType.TimeServiceError, e, "设置本地时间时失败！");
                }
            }
            return null;
        }

        public void Dispose()
        {
            // Sets only the flag checked by SetLocalTime. The client and any running thread are
            // left as they are.
            IsDispose = true;
        }
    }
}
