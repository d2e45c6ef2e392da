/*
 * Tracks typing counts for the current run and the current day, and keeps totals for all typing
 * days and for consecutive days. Setting TypeCount raises ChangeTypeCount on every assignment and
 * sets StartTime when the value becomes 1. CompareDate checks the stored TodayDate against the
 * current date. When the day has changed, it updates ContinuousDays and TotalDays based on whether
 * TotayCount shows any typing on the stored day, then resets the count. Nothing here increments
 * TotayCount, so callers must do that.
 */
using System;
using DalneTo.Base;

namespace DalneTo.Data
{
    /// <summary>
    /// 记录打字成绩的类
    /// </summary>
    public class Record
    {

        private bool _isFirstStart=true;//当天是不是第一次启动

        private int _typeDuanCount;

        public int TypeDuanCount
        {
            get { return _typeDuanCount; }
            set { _typeDuanCount = value; }
        }

        private int _typeCount;

        public event EventHandler<TyEventArgs<int>> ChangeTypeCount;

        protected virtual void OnChangeTypeCount(TyEventArgs<int> e)
        {
            // Copying the handler to a local first means a subscriber removed after the null check
            // cannot cause a null call.
            var handler = ChangeTypeCount;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// 本次打字个数
        /// </summary>
        public int TypeCount
        {
            get { return _typeCount; }
            set
            {
                _typeCount = value;
                // Only the exact value 1 stamps StartTime. Going from 0 straight to 2 leaves the
                // old time in place, and resetting to 0 then setting 1 restarts the clock.
                if (_typeCount == 1)
                {
                    StartTime = DateTime.Now;//首次打字就代表开始了
                }
                OnChangeTypeCount(new TyEventArgs<int>(value, null));
            }
        }

        /// <summary>
        /// 开始打字的时间
        /// </summary>
        public DateTime StartTime { get; set; }





        /// <summary>
        /// 今日打字个数
        /// </summary>
        public int TotayCount { get; set; }
        /// <summary>
        /// 始终保存一个日期
        /// 在以后的统计操作中，这个记录如果等于当前日期就不再进行日期统计了
        /// </summary>
        public DateTime TodayDate { get; set; }
        /// <summary>
        /// 累计打字天数
        /// </summary>
        public int TotalDays { get; set; }
        /// <summary>
        /// 连续打字天数
        /// </summary>
        public int ContinuousDays { get; set; }
        /// <summary>
        /// 当天是不是第一次启动
        /// </summary>
        public bool IsFirstStart
        {
            get { return _isFirstStart; }
            set { _isFirstStart = value; }
        }



        /// <summary>
        /// 用这个方法来转到数字串
        /// </summary>
        private string DateConvert(DateTime date)
        {
            // Month and day are zero-padded, so month 3, day 5 become "03" and "05". The string
            // depends only on the calendar day and ignores the time.
            return date.Year.ToString()+date.Month.ToString("00")+date.Day.ToString("00");
        
        }

        /// <summary>
        /// 在每次打完第一段后进行比较
        /// </summary>
        public void CompareDate()
        {
            if (DateConvert(DateTime.Now) == DateConvert(TodayDate))
            {
                return;//如果没有变化那就直接返回
            }

            //从昨天到现在了，就应该进行连续打字日期了
            if ((int)(DateTime.Now.Date - TodayDate.Date).TotalDays == 1 && TotayCount > 0)
            {
                // Reached only when the stored day is exactly one calendar day back and had
                // typing. For example, a stored time of 23:50 and a current time of 00:10 the next
                // day gives a Date difference of 1.
                ContinuousDays++;//连续打字天数
            }
            else
            {
                // A gap of two or more days, or a previous day with no typing, resets the streak.
                // A default TodayDate also falls through to here.
                ContinuousDays = 0;
            }
            if (TotayCount > 0)
            {
                // A day is added only when the date rolls over, so the current day is never
                // counted until a later call on another day.
                TotalDays++;//只有打过才能算
            }
            // The time of day is stored too, but every comparison above uses only the date part.
            TodayDate = DateTime.Now;
            TotayCount = 0;
            

        }
     
    }
}
