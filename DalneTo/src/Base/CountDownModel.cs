/*
 * Countdown driven by a thread-pool timer: Start resets the remaining count and ticks once a
 * second, each tick decrementing it and raising ChanageCurrentTime with the new value. When the
 * count reaches zero the timer is disposed and Completed fires. Both events are raised on
 * thread-pool threads, not the caller's thread.
 */
using System;
using System.Threading;

namespace DalneTo.Base
{
    /// <summary>
    /// 倒计时：每秒报告剩余秒数，归零时完成
    /// </summary>
    public class CountDownModel : IDisposable
    {
        /// <summary>
        /// Starting count, kept so each Start can run the countdown again from the same value.
        /// </summary>
        private readonly int _seconds;
        private Timer _timer;
        /// <summary>
        /// Changed through Interlocked because timer callbacks can overlap on different pool
        /// threads.
        /// </summary>
        private int _left;

        public CountDownModel(int seconds)
        {
            _seconds = seconds;
        }

        public void Start()
        {
            _left = _seconds;
            // First callback after 1000 ms, then every 1000 ms. Example: seconds 3 raises 2, then
            // 1, then 0 followed by Completed.
            _timer = new Timer(Tick, null, 1000, 1000);
        }

        private void Tick(object state)
        {
            int left = Interlocked.Decrement(ref _left);
            // Negative values come from ticks after zero was reached; they raise nothing.
            if (left < 0) return;
            OnChanageCurrentTime(new TyEventArgs<int>(left));
            if (left == 0)
            {
                // Dispose runs before Completed, so a Completed handler that calls Start gets a
                // new timer that this Dispose no longer touches.
                Dispose();
                OnCompleted(EventArgs.Empty);
            }
        }

        public event EventHandler<TyEventArgs<int>> ChanageCurrentTime;
        protected virtual void OnChanageCurrentTime(TyEventArgs<int> e)
        {
            EventHandler<TyEventArgs<int>> handler = ChanageCurrentTime;
            if (handler != null) handler(this, e);
        }

        public event EventHandler Completed;
        protected virtual void OnCompleted(EventArgs e)
        {
            EventHandler handler = Completed;
            if (handler != null) handler(this, e);
        }

        public void Dispose()
        {
            // Taking the field into a local and nulling it first means a later call finds null and
            // skips the dispose.
            Timer timer = _timer;
            _timer = null;
            if (timer != null) timer.Dispose();
        }
    }
}
