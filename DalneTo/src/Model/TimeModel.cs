/*
 * Tracks typing-session time through one shared instance. StartTime and EndTime collect
 * timestamps, Times accumulates elapsed seconds, and IsPause reports pause changes to listeners.
 * Compute adds the span from the latest start to a given moment once starts and ends are balanced.
 * ComputePauseTime formats the sum of pauses (each end to the start after it), and Init clears everything
 * for a new session.
 */
using System;
using System.Collections.Generic;
using DalneTo.Base;
using DalneTo.Data;

namespace DalneTo.Model
{

    /// <summary>
    /// 时间类
    /// </summary>
    public class TimeModel
    {
        /// <summary>
        /// Compute pairs the latest start with the count of ends, so callers are expected to append
        /// to both lists in step.
        /// </summary>
        public List<DateTime> StartTime = new List<DateTime>();
        public List<DateTime> EndTime = new List<DateTime>();

       

        #region Instance

        public static TimeModel Instance { get;set;}

        /// <summary>
        /// 构造函数
        /// </summary>
        static TimeModel()
        {
            Instance = new TimeModel();
        }

        #endregion

        #region 标准操作

        /// <summary>
        /// 打字耗时（单位：秒）
        /// </summary>
        public double Times { get; set; }

        private bool _isPause;
        public bool IsPause
        {
            get
            {
                return _isPause;
            }
            set
            {
                // Raises the event only on a real change, so setting the same value twice notifies
                // once.
                if (_isPause!=value)
                {
                    _isPause = value;
                    OnChangeIsPause(new TyEventArgs<bool>(value));
                }
            }
        }

        public event EventHandler<TyEventArgs<bool>> ChangeIsPause;

        protected virtual void OnChangeIsPause(TyEventArgs<bool> e)
        {
            var handler = ChangeIsPause;
            if (handler != null)
            {
                handler(this, e);
                // Runs after the handlers, and only when at least one is attached. With no
                // subscribers, pausing never moves TypeData into the Pause state.
                if (e.Result && TypeData.Instance.TypeState==TypeState.Typing )
                {
                    TypeData.Instance.TypeState = TypeState.Pause;
                }
                
            }

        }

        #endregion

        public void Init()
        {
            // Skips the reset when no start has been recorded, which leaves Times and IsPause as
            // they are in that case.
            if (Instance.StartTime.Count != 0)
            {
                Instance.StartTime.Clear();
                Instance.EndTime.Clear();
                Instance.Times = 0d;
                Instance.IsPause = false;
            }
        }

        /// <summary>
        /// 计算暂停暂停时间
        /// </summary>
        /// <returns></returns>
        public string ComputePauseTime()
        {
            try
            {
                var times = 0d;
                var startCount = StartTime.Count;
                if (startCount > 1)
                {
                    // Sums each pause: the gap from the end before a start to that start. An end at
                    // 10:00:30 and the next start at 10:01:45 give 75 seconds.
                    for (int i = 1;i < startCount;i++)
                    {
                        times = times + (StartTime[i] - EndTime[i - 1]).TotalSeconds;
                    }

                }
                var def = new DateTime();
                // Adds the seconds to DateTime's minimum value and prints minutes and seconds, so
                // 75 seconds reads 1:15秒. Whole hours do not appear in the m:ss text.
                def = def.AddSeconds(times);
                return def.ToString("m:ss")+"秒";
            }
            catch (Exception exception)
            {
                LogModel.Instance.WriteLog(LogType.Error, exception, "计算暂停时间出现错误！！");
            }
            return "";
        }

        /// <summary>
        /// 计算实时测试结果中的时间
        /// </summary>
        /// <returns></returns>
        public bool Compute(DateTime now)
        {
            // With equal counts, the start at index EndTime.Count - 1 is the latest start. A start
            // at 10:00:00 and a now of 10:00:40 add 40 seconds to Times. When the counts differ,
            // or no start has been recorded, Times is left unchanged and false is returned.
            if (Instance.StartTime.Count == Instance.EndTime.Count && Instance.EndTime.Count > 0)
            {
                //完成一次：StartTime.Count = EndTime.Count
                Instance.Times = Instance.Times + (now - Instance.StartTime[Instance.EndTime.Count-1]).TotalSeconds;
                return true;    
            }
            else
            {
                return false;
            }
        }
    }
}
