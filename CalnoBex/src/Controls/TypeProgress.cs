/*
 * Draws a progress bar filled to DifferenceWidth, with a 3-pixel pace marker at MaxWidth, and
 * records a speed trace in an off-screen bitmap. Progress values from TypeData are turned into
 * pixels, and a short-lived thread steps the fill toward the new width. A second thread moves the
 * marker one pixel every millSeconds, a delay derived from MaxTime and the width. TypeStart starts
 * the marker thread, TypeEnd and Init abort it, and a pause aborts it and prepares a thread that
 * resumes from the stored position. The marker is green while the fill has reached it and red
 * otherwise, and its colour stops changing once it reaches the end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using DalneTo.Interface;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Model;

namespace CalnoBex.Controls
{
    public partial class TypeProgress : UserControl
    {
        private readonly SolidBrush TypeBrush;
        private readonly Pen BorderPen2 = new Pen(Color.FromArgb(56, 56, 67));
        private readonly SolidBrush SpeedClearBrush = new SolidBrush(Color.FromArgb(0));
        private readonly SolidBrush SpeedBrush = new SolidBrush(Color.FromArgb(100, Color.White));
        /// <summary>
        /// Next bitmap column for the speed trace; it moves 2 pixels per sample and wraps back to
        /// 1.
        /// </summary>
        private int speed_x = 1;
        private Bitmap ProgressBitmap;
        private Graphics ProgressGraphics;

        public TypeProgress()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer, true);

            if (TypeData.Instance != null)
            {
                // Progress goes through the setter, which starts the fill animation.
                TypeData.Instance.ProgressChange += per => Progress = per;
                TypeData.Instance.NowSpeedChange += Instance_NowSpeedChange;
                TypeData.Instance.Init += Instance_Init;
                TypeData.Instance.ChangeTypeState += Instance_ChangeTypeState;
                TimeModel.Instance.ChangeIsPause += Instance_ChangeIsPause;
            }

            // Uses the theme colour when GlobalModel exists, otherwise a fixed grey-blue.
            TypeBrush = GlobalModel.Instance != null
                            ? new SolidBrush(GlobalModel.Instance.Theme.ProgressBack)
                            : new SolidBrush(Color.FromArgb(126, 135, 149));

            // The thread is only created here; ThreadStart starts it. A Thread starts once, so the
            // abort and pause paths replace it.
            thread = new Thread(innerStart);
            ProgressBitmap = new Bitmap(Width, Height);
            ProgressGraphics = Graphics.FromImage(ProgressBitmap);

            this.SizeChanged += (sender, args) =>
                                    {
                                        if (this.Width > 0)
                                        {
                                            // Scales the existing trace to the new size instead of
                                            // clearing it; Bitmap needs positive dimensions, hence
                                            // the Width check. The old bitmap and its Graphics
                                            // are released.
                                            var oldBitmap = ProgressBitmap;
                                            ProgressGraphics.Dispose();
                                            ProgressBitmap = new Bitmap(oldBitmap, this.Width, this.Height);
                                            oldBitmap.Dispose();
                                            ProgressGraphics = Graphics.FromImage(ProgressBitmap);
                                            this.Invalidate();
                                        }
                                    };
        }

        private void Instance_NowSpeedChange(double per)
        {
            // 200 maps to the full height minus 4: with Height 21, a value of 100 gives 100*17/200
            // = 8 pixels, drawn upward from the bottom edge.
            var speedHeight = (int) (per*(this.Height - 4)/200);
            var y = this.Height - speedHeight;
            ProgressGraphics.FillRectangle(SpeedClearBrush, new Rectangle(speed_x, y, 1, speedHeight));
            ProgressGraphics.FillRectangle(SpeedBrush,
                                           new Rectangle(speed_x, y, 1, speedHeight));
            // The 2-pixel step leaves a gap column between samples.
            speed_x += 2;
            if (speed_x > this.Width)
                speed_x = 1;
            this.Invalidate();
        }

        private void ResetSpeedBitmap()
        {
            speed_x = 1;
            ProgressGraphics.Clear(Color.FromArgb(0));
        }

        private TypeSourceModel SourceModel { get; set; }

        private double _progress;

        private double Progress
        {
            get { return _progress; }
            set
            {
                // DifferenceChanges runs before the field is updated, so it receives the old
                // value.
                if (_progress != value)
                {
                    DifferenceChanges(_progress, value);
                    _progress = value;
                }
            }
        }

        /// <summary>
        /// Fill width in pixels, written by the animation thread and read by OnPaint.
        /// </summary>
        protected double DifferenceWidth { get; set; }

        private int _maxWidth;

        private int MaxWidth
        {
            get { return _maxWidth; }
            set
            {
                _maxWidth = value;
                Redraw();
            }
        }

        private double _maxTime;

        public double MaxTime
        {
            get { return _maxTime; }
            set
            {
                _maxTime = value;
                // Gives milliseconds per pixel, 1000*MaxTime/Width, so the marker crosses the bar
                // in about MaxTime seconds. With Width 393 and MaxTime 60 that is 1000/6.55 = 152
                // ms. It uses the width at the moment of assignment.
                millSeconds = value == 0 ? 0 : (int) (1000/(this.Width*1.0/value));
            }
        }

        private SolidBrush _maxLineBrush;

        private SolidBrush MaxLineBrush
        {
            get { return _maxLineBrush ?? (_maxLineBrush = new SolidBrush(Color.ForestGreen)); }
            set { _maxLineBrush = value; }
        }

        private Color _lineColor = Color.ForestGreen;

        private Color LineColor
        {
            get { return _lineColor; }
            set
            {
                _lineColor = value;
                // OnPaint assigns on every paint until HasEnd, so the one brush takes the colour.
                MaxLineBrush.Color = value;
            }
        }

        private int millSeconds;
        private Thread thread;

        /// <summary>
        /// Redraws on the UI thread, as the animation and marker threads ask; Mono's Windows Forms
        /// can't invalidate from another thread. A redraw asked for once the handle is gone is dropped.
        /// </summary>
        private void Redraw()
        {
            try
            {
                this.UIBeginThread(Invalidate);
            }
            catch (InvalidOperationException)
            {
            }
        }

        public void SetSourceModel(TypeSourceModel sourceModel)
        {
            // Detaches from the previous model so repeated calls don't subscribe twice.
            if (SourceModel != null)
            {
                SourceModel.TypeStart -= SourceModel_TypeStart;
                SourceModel.TypeEnd -= SourceModel_TypeEnd;
            }
            SourceModel = sourceModel;
            SourceModel.TypeStart += SourceModel_TypeStart;
            SourceModel.TypeEnd += SourceModel_TypeEnd;
        }

        private void SourceModel_TypeEnd(TyInfo tyInfo, DateTime dateTime, bool tickOut)
        {
            AbortThread();
        }

        private void SourceModel_TypeStart(TyInfo tyInfo, DateTime dateTime, bool tickOut)
        {
            // A zero delay means no target time, so no marker is run.
            if (millSeconds == 0)
                return;
            HasEnd = false;
            ThreadStart();
        }

        private Thread DifferenceThread;

        private void DifferenceChanges(double progress, double value)
        {
            // Fractions become pixels over Width-1: 0.5 on a 393-wide bar gives 196.
            int totalWidth = this.Width - 1;
            var oldValue = progress*totalWidth;
            var newValue = value*totalWidth;

            // Stops any running animation so only one thread writes DifferenceWidth.
            if (DifferenceThread != null)
            {
                DifferenceThread.Abort();
            }

            DifferenceThread = new Thread(() => InnerDifferenceChanges(oldValue, newValue));
            DifferenceThread.Start();
        }

        private void InnerDifferenceChanges(double progress, double value)
        {
            var changeValue = Math.Abs(progress - value);
            // Per-pixel delay by distance: over 50 pixels gives 0 (jump), over 25 up to 50 gives 2
            // ms, and above 0 up to 25 gives 5 ms. A 30-pixel change steps every 2 ms.
            var millSecond = changeValue > 0 ? changeValue > 25 ? changeValue > 50 ? 0 : 2 : 5 : 0;
            // Large jumps, a target of 0 (reset) and changes of at most one pixel are applied at
            // once.
            if (millSecond == 0 || value == 0 || changeValue <= 1)
            {
                DifferenceWidth = value;
                Redraw();
                return;
            }
            if (progress <= value)
            {
                // Starts from the current DifferenceWidth, not the old value, so an interrupted
                // animation continues from where it stopped.
                for (var i = DifferenceWidth; i <= value; i++)
                {
                    DifferenceWidth = i;
                    Redraw();
                    Thread.Sleep(millSecond);
                }
            }
            else
            {
                for (var i = DifferenceWidth; i >= value; i--)
                {
                    DifferenceWidth = i;
                    Redraw();
                    Thread.Sleep(millSecond);
                }
            }
        }

        private void Instance_ChangeIsPause(object sender, TyEventArgs<bool> e)
        {
            // Resumes when the pause flag clears while the state is still Pause; the thread
            // started is the one PauseThread prepared.
            if (e.Result == false && TypeData.Instance.TypeState == TypeState.Pause)
            {
                ThreadStart();
            }
        }

        private void Instance_ChangeTypeState(object sender, TyEventArgs<TypeState> e)
        {
            if (e.Result == TypeState.Pause)
            {
                PauseThread();
            }
        }

        private void Instance_Init(object sender, EventArgs e)
        {
            // Resets the marker to 0 and clears the speed trace, on the UI thread that paints it (a
            // match text arrives on a timer thread).
            AbortThread();
            MaxWidth = 0;
            this.UIThread(ResetSpeedBitmap);
        }

        private void AbortThread()
        {
            thread.Abort();
            thread = new Thread(innerStart);
        }

        private void innerStart()
        {
            // Moves the marker from pixel 1 to Width-1; HasEnd then freezes its colour.
            for (int i = 1; i < Width; i++)
            {
                MaxWidth = i;
                Thread.Sleep(millSeconds);
            }
            HasEnd = true;
        }

        private int _lastWidth;

        private void PauseThread()
        {
            thread.Abort();
            thread = new Thread(innerStart2);
            // Stored after the abort so the replacement thread resumes at the same pixel.
            _lastWidth = MaxWidth;
        }

        private void innerStart2()
        {
            for (int i = _lastWidth; i < Width; i++)
            {
                MaxWidth = i;
                Thread.Sleep(millSeconds);
            }
            HasEnd = true;
        }

        private void ThreadStart()
        {
            // Configuration can hide the marker, and texts shorter than MaxLineShowLimit never
            // show it.
            if (GlobalModel.Instance.Config.NotShowMaxLine)
                return;
            if (TypeData.Instance.TypeText.Length < GlobalModel.Instance.Config.MaxLineShowLimit)
                return;
            thread.Start();
        }

        private bool HasEnd = false;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.FillRectangle(TypeBrush, 1, 1, (int) DifferenceWidth, this.Height);
            g.DrawImage(ProgressBitmap, 0, 0);

            if (HasEnd == false)
            {
                // Green when the fill has reached the marker, red otherwise; after HasEnd the last
                // colour stays.
                LineColor = DifferenceWidth >= MaxWidth ? Color.FromArgb(067, 236, 052) : Color.FromArgb(202, 044, 036);
            }

            // The marker is 3 pixels wide and ends at MaxWidth; at MaxWidth 0 it lies off-screen
            // at x -3.
            var lineB = MaxWidth - 3;

            g.FillRectangle(MaxLineBrush, lineB, 1, 3, this.Height);

            g.DrawRectangle(BorderPen2, 0, 0, this.Width - 1, this.Height - 1);
        }

        private Rectangle ColorEggRect { get; set; }

        private int ClickTimes { get; set; }

        private bool Geted95 { get; set; }

        private bool Geted0 { get; set; }

        private void TypeProgress_MouseClick(object sender, MouseEventArgs e)
        {
            // Counts left clicks inside the 20-pixel strip at the right edge, until Geted0 is set.
            if (e.Button == MouseButtons.Left && Geted0 == false)
            {
                if (ColorEggRect.Contains(e.Location))
                {
                    ClickTimes++;
                }
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // After more than 3 counted clicks, each wheel event moves Progress by 0.01, which
            // animates the fill.
            if (ClickTimes > 3 && Geted0 == false)
            {
                if (e.Delta > 0)
                {
                    if (Progress < 100)
                        Progress += 0.01;
                    else
                        Progress = 100;
                }
                else
                {
                    // A wheel-down while below zero clamps Progress to exactly 0.
                    if (Progress < 0)
                        Progress = 0;
                    else
                        Progress -= 0.01;
                }

                if (Progress >= 0.95 && Geted95 == false)
                {
                    Geted95 = true;
                }

                // Reaching 0 after having passed 0.95 sets Geted0, which turns off both click
                // counting and wheel changes.
                if (Geted95 && Progress == 0)
                {
                    Geted0 = true;
                }
            }
        }

        private void TypeProgress_SizeChanged(object sender, EventArgs e)
        {
            ColorEggRect = new Rectangle(this.Width - 20, 0, 20, this.Height);
        }
    }
}
