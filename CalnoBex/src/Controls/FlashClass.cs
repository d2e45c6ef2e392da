/*
 * Runs a blink cycle on a Windows Forms timer that ticks every 220 ms. Each tick flips IsFlash and
 * raises ChangeFlash. The cycle ends through Stop or, with the parameterless constructor, by
 * itself, and either way raises FlashCompleted. IsFlash is set before each event fires, so
 * handlers can repaint from it.
 */
using System;
using DalneTo.Base;

namespace CalnoBex.Controls
{
    public class FlashClass
    {
        System.Windows.Forms.Timer Ttimer { get; set; }
        int _count = 0;
        public bool IsFlash = false;
        public FlashClass()
        {
            Ttimer = new System.Windows.Forms.Timer();
            Ttimer.Interval = 220;
            Ttimer.Tick += new EventHandler(Ttimer_Tick);
        }

        /// <summary>
        /// Counts 0 to 4 give IsFlash true, false, true, false, true. The sixth tick sees 5, stops
        /// the timer, resets the count and reports completion with true, about 1.3 s after Start.
        /// </summary>
        void Ttimer_Tick(object sender, EventArgs e)
        {
            if (_count > 4)
            {
                Ttimer.Stop();
                _count = 0;
                IsFlash = false;
                OnFlashCompleted(new TyEventArgs<bool>(true));
            }
            else
            {
                IsFlash = (_count % 2 == 0);
                OnChangeFlash(new TyEventArgs<bool>(IsFlash));
                _count++;
            }
        }

        public FlashClass(bool b)
        {
            Ttimer = new System.Windows.Forms.Timer();
            Ttimer.Interval = 220;
            Ttimer.Tick += new EventHandler(Ttimer_Tick2);
        }

        /// <summary>
        /// There is no end check here, so IsFlash keeps alternating on even and odd counts until
        /// Stop resets the count.
        /// </summary>
        void Ttimer_Tick2(object sender, EventArgs e)
        {
            IsFlash = (_count % 2 == 0);
            OnChangeFlash(new TyEventArgs<bool>(IsFlash));
            _count++;
        }

        public event EventHandler<TyEventArgs<bool>> ChangeFlash;

        protected virtual void OnChangeFlash(TyEventArgs<bool> e)
        {
            var handler = ChangeFlash;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void Start()
        {
            Ttimer.Start();
        }

        /// <summary>
        /// Resetting here makes the next Start begin with IsFlash true; completion is reported with
        /// false, not true as in the self-ended cycle.
        /// </summary>
        public void Stop()
        {
            Ttimer.Stop();
            _count = 0;
            IsFlash = false;
            OnFlashCompleted(new TyEventArgs<bool>(IsFlash));

        }

        public event EventHandler<TyEventArgs<bool>> FlashCompleted;

        protected virtual void OnFlashCompleted(TyEventArgs<bool> e)
        {
            var handler = FlashCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }


    }
}
