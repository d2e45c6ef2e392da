/*
 * Paints a strip of toggle buttons and a typing-record badge onto the splitter bar of a split
 * container, and turns right-clicks on them into flips of shared configuration flags. The
 * constructor builds the buttons from GlobalModel's config and subscribes to config, TypeData and
 * TimeModel events, so outside changes update button values, start flash cycles and invalidate
 * only the affected rectangles. OnPaint lays the buttons out as a chain where each takes its
 * position from the previous one, and those rectangles are what OnMouseMove and OnMouseClick
 * hit-test. The Click...Btn methods replay a right-click at a button's corner, so callers share
 * the mouse path.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DalneTo;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.EnvironmentModel;
using DalneTo.Model;

namespace CalnoBex.Controls
{
    public class SplitPanel : SplitContainer
    {
        private SplitterButton F3Button;
        private SplitterButton F4Button;
        private SplitterButton F5Button;
        public SplitterButton SubButton;
        public SplitterButton ReplaceButton;
        public SplitterButton PauseButton;
        public SplitterButton LimitButton;
        public SplitterButton MatchButton;
        public SplitterButton ImmediateSpeed;
        public SplitterButton CodeTips;
        /// <summary>
        /// Recomputed on every paint from the measured text, so hit-testing in OnMouseMove uses the
        /// badge bounds from the last paint.
        /// </summary>
        private Rectangle RecordRect;
        /// <summary>
        /// Each tooltip text is rebuilt on every read from the current config or model state, so a
        /// tip shown after a toggle carries the new value.
        /// </summary>
        string SubTips { get { return "(Submerge)(F9)" + (GlobalModel.Instance.Config.IsSub ? "我是潜水员" : "我没有潜水") + "【右键点我设置是否潜水】"; } }
        string ReplaceTips { get { return "(Replace)(F10)" + (GlobalModel.Instance.Config.IsReplace ? "已开启自动替换\n" : "已关闭自动替换\n") + "【右键点我开启或关闭自动替换英文标点为中文标点】"; } }
        string RecordTips { get { return "跟打记录【今日跟打/总字数/连续跟打天数/跟打总天数】"; } }
        string PauseTips { get { return "(Pause)(F11)(F1打开暂停)" + (GlobalModel.Instance.Config.IsAutoPause ? "已启用自动暂停" + (TimeModel.Instance.IsPause ? "【已暂停】" : "") : "右键点我启用失去焦点自动暂停"); } }
        string LimitTips { get { return "(Limit)(F12)" + (GlobalModel.Instance.Config.IsLimitSend ? "已启用限制发送，当前限制速度" + GlobalModel.Instance.Config.LimitCount : "右键点我启用限制发送功能"); } }
        string MatchTips { get { return "(Competition)(C + F9)比赛状态：" + (TypeData.Instance.TypeInfo.MatchMode == DalneTo.Data.MatchMode.Match ? "当前为比赛状态" : "当前为正常打字状态"); } }
        string F3Tips { get { return "(重打)(F3)" + (GlobalModel.Instance.Config.F3Global.IsGlobal ? "当前为【全局】快捷键" : "当前为【非全局】快捷键"); } }
        string F4Tips { get { return "(载文)(F4)" + (GlobalModel.Instance.Config.F4Global.IsGlobal ? "当前为【全局】快捷键" : "当前为【非全局】快捷键"); } }
        string F5Tips { get { return "(换群)(F5)" + (GlobalModel.Instance.Config.F5Global.IsGlobal ? "当前为【全局】快捷键" : "当前为【非全局】快捷键"); } }
        string ImmediateTips { get { return (GlobalModel.Instance.Config.ImmediateSpeed ? "显示" : "不显示") + "即时速度"; } }
        string CodeStrTips { get { return (GlobalModel.Instance.Config.CodeTips ? "显示" : "不显示") + "编码提示，该功能需要导入词库"; } }
        /// <summary>
        /// One tooltip serves every button and the badge; _isShown and _shownRect track which area
        /// it currently belongs to.
        /// </summary>
        ToolTip TtoolTip = new System.Windows.Forms.ToolTip();
        readonly Pen BorderPen = new Pen(Color.FromArgb(56, 56, 67));
        readonly Font textFont = new Font("微软雅黑", 8F);
        StringFormat _sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        public SplitPanel()
        {

            // Double-buffered user painting keeps the bar from flickering while flash ticks
            // invalidate small button rectangles many times a second.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
               ControlStyles.DoubleBuffer, true);
            if (this.DesignMode) { return; }
            // Without a GlobalModel instance no buttons are created and no handlers are attached;
            // OnPaint also draws nothing unless GlobalModel.Instance and its Record exist.
            if (GlobalModel.Instance != null)
            {
                Config config = GlobalModel.Instance.Config;

                // Each button starts from its matching config flag and shares one border pen and
                // font; MatchButton starts off and is set only by the match-mode handler below.
                F3Button = new SplitterButton(this) { Text = "3", Value = config.F3Global.IsGlobal, BackBrush = new SolidBrush(Color.Goldenrod), BorderPen = BorderPen, TextFont = textFont };
                F4Button = new SplitterButton(this) { Text = "4", Value = config.F4Global.IsGlobal, BackBrush = new SolidBrush(Color.OliveDrab), BorderPen = BorderPen, TextFont = textFont };
                F5Button = new SplitterButton(this) { Text = "5", Value = config.F5Global.IsGlobal, BackBrush = new SolidBrush(Color.Peru), BorderPen = BorderPen, TextFont = textFont };
                SubButton = new SplitterButton(this) { Text = "S", Value = config.IsSub, BackBrush = new SolidBrush(Color.FromArgb(178, 41, 164)), BorderPen = BorderPen, TextFont = textFont };
                ReplaceButton = new SplitterButton(this) { Text = "R", Value = config.IsReplace, BackBrush = new SolidBrush(Color.OliveDrab), BorderPen = BorderPen, TextFont = textFont };
                // The two-argument constructor gives PauseButton the flash that never ends on its
                // own, so it blinks for as long as the pause lasts rather than running one short
                // cycle.
                PauseButton = new SplitterButton(this, true) { Text = "P", Value = config.IsAutoPause, BackBrush = new SolidBrush(Color.Chocolate), BorderPen = BorderPen, TextFont = textFont };
                LimitButton = new SplitterButton(this) { Text = "L", Value = config.IsLimitSend, BackBrush = new SolidBrush(Color.MediumPurple), BorderPen = BorderPen, TextFont = textFont };
                MatchButton = new SplitterButton(this) { Text = "C", Value = false, BackBrush = new SolidBrush(Color.IndianRed), BorderPen = BorderPen, TextFont = textFont };
                ImmediateSpeed = new SplitterButton(this) { Text = "I", Value = config.ImmediateSpeed, BackBrush = new SolidBrush(Color.FromArgb(13, 172, 214)), BorderPen = BorderPen, TextFont = textFont };
                CodeTips = new SplitterButton(this) { Text = "T", Value = config.CodeTips, BackBrush = new SolidBrush(Color.FromArgb(64, 170, 15)), BorderPen = BorderPen, TextFont = textFont };

                // A provisional rectangle before the first paint; OnPaint replaces it with the
                // chained layout.
                SubButton.BtnRect = new Rectangle(2, config.SplitDistance, 20, SplitterWidth);
                // Repaints only a square at the button's X on the splitter row, sized by
                // SplitterWidth.
                config.ChangeIsSub += (object sender, TyEventArgs<bool> args) => { Invalidate(new Rectangle(SubButton.BtnRect.X, SplitterDistance, SplitterWidth, SplitterWidth)); };
                config.ChangeIsReplace += (object sender, TyEventArgs<bool> args) => { Invalidate(ReplaceButton.BtnRect); };
                config.ChangeIsAutoPause += (object sender, TyEventArgs<bool> args) => { this.Invalidate(PauseButton.BtnRect); };
                // Copying the new flag into the button before invalidating makes changes made
                // outside this control show on the next paint of that rectangle.
                config.ChangeIsLimitSend += (object sender, TyEventArgs<bool> args) => { LimitButton.Value = config.IsLimitSend; Invalidate(LimitButton.BtnRect); };
                config.F3Global.ChangeIsGlobal += ((sender, args) => { F3Button.Value = config.F3Global.IsGlobal; this.Invalidate(F3Button.BtnRect); });
                config.F4Global.ChangeIsGlobal += ((sender, args) => { F4Button.Value = config.F4Global.IsGlobal; this.Invalidate(F4Button.BtnRect); });
                config.F5Global.ChangeIsGlobal += ((sender, args) => { F5Button.Value = config.F5Global.IsGlobal; this.Invalidate(F5Button.BtnRect); });
                config.ChangeImmediateSpeed += (sender, args) => { ImmediateSpeed.Value = config.ImmediateSpeed; Invalidate(ImmediateSpeed.BtnRect); };
                config.ChangeCodeTips += (sender, args) => { CodeTips.Value = config.CodeTips; Invalidate(CodeTips.BtnRect); };

                TypeData.Instance.ChangeTypeState += Instance_ChangeTypeState;
                // Entering match mode disables the four option buttons and lights MatchButton, and
                // any other mode re-enables them. The whole control is invalidated because several
                // buttons change at once.
                TypeData.Instance.TypeInfo.ChangeMatchMode += ((sender, args) =>
                {
                    if (args.Result == MatchMode.Match)
                    {
                        SubButton.Disabled = true;
                        ReplaceButton.Disabled = true;
                        PauseButton.Disabled = true;
                        LimitButton.Disabled = true;
                        MatchButton.Value = true;
                    }
                    else
                    {
                        SubButton.Disabled = false;
                        ReplaceButton.Disabled = false;
                        PauseButton.Disabled = false;
                        LimitButton.Disabled = false;
                        MatchButton.Value = false;
                    }
                    Invalidate();
                });

                // Clearing Selectable keeps the container from taking focus when the bar is
                // clicked.
                SetStyle(ControlStyles.Selectable, false);
                // Button and badge positions derive from SplitterDistance, so a moved splitter
                // needs a full repaint rather than per-button invalidation.
                SplitterMoved += new SplitterEventHandler(SplitPanel_SplitterMoved);

                // The pause state drives PauseButton's blinking: its flash has no end of its own,
                // so the unpause branch has to call Stop, which also clears IsFlash and repaints
                // the button.
                TimeModel.Instance.ChangeIsPause += (s, args) =>
                {
                    if (args.Result)
                    {
                        PauseButton.BtnFlashClass.Start();
                    }
                    else
                    {
                        PauseButton.BtnFlashClass.Stop();
                    }
                };

                // AutomaticDelay also sets the tooltip's initial, reshow and auto-pop delays from
                // this one value.
                TtoolTip.AutomaticDelay = 500;

                if (TypeData.Instance != null)
                {
                    // A Limited send state starts one short blink of LimitButton; nothing stops it
                    // here because the parameterless flash ends itself after five phases.
                    TypeData.Instance.ChangeSendState += (sender, args) =>
                    {
                        if (args.Result == SendState.Limited)
                        {
                            LimitButton.BtnFlashClass.Start();
                        }
                    };
                }


            }
        }

        /// <summary>
        /// When typing ends, SubButton blinks only if submerge is on. Entering the waiting state
        /// blinks ReplaceButton whatever its flag is.
        /// </summary>
        private void Instance_ChangeTypeState(object sender, TyEventArgs<TypeState> e)
        {
            if (e.Result == TypeState.TypeOver)
            {
                if (GlobalModel.Instance.Config.IsSub)
                {
                    FlashSub();
                }
            }
            else if (e.Result == TypeState.Waiting)
            {
                ReplaceButton.BtnFlashClass.Start();

            }
        }

        private void FlashSub()
        {
            SubButton.BtnFlashClass.Start();
        }

        void SplitPanel_SplitterMoved(object sender, SplitterEventArgs e)
        {
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Clipping to the splitter bar keeps all badge and button drawing out of the two
            // panels.
            e.Graphics.SetClip(SplitterRectangle);
            if (GlobalModel.Instance != null && GlobalModel.Instance.Record != null)
            {
                // The badge is sized to the measured text and anchored at the right edge, so its X
                // moves left as the counts grow. It is 2 px wider than the text and 2 px shorter
                // than the bar.
                string number = ComputeInt();
                SizeF zk = e.Graphics.MeasureString(number, textFont);
                int ysqWidth = SplitterWidth;
                int moveWidth = SplitterDistance;
                RecordRect = new Rectangle((int)(this.Width - zk.Width), moveWidth, (int)zk.Width + 2, ysqWidth - 2);
                // Fill and border are drawn one pixel down and one pixel smaller than RecordRect,
                // and the text is centred in the full rectangle.
                using (SolidBrush recordBrush = new SolidBrush(Color.FromArgb(150, 9, 171, 120))) e.Graphics.FillRectangle(recordBrush, RecordRect.X, RecordRect.Y + 1, RecordRect.Width - 1, RecordRect.Height - 1);
                e.Graphics.DrawRectangle(BorderPen, RecordRect.X, RecordRect.Y + 1, RecordRect.Width - 1, RecordRect.Height - 1);
                e.Graphics.DrawString(number, textFont, Brushes.White, RecordRect, _sf);

                // A virtual rectangle one slot left of the first button. OptionSetup places each
                // button at previous X + width + 1. With SplitterWidth 20 this gives X -18 and
                // width 17, so SubButton lands at X 0, ReplaceButton at 18 and PauseButton at 36,
                // all at Y SplitterDistance + 1 with height 17.
                Rectangle lastRect = new Rectangle(2 - ysqWidth, moveWidth + 1, ysqWidth - 3, ysqWidth - 3);
                // The order of these calls fixes the left-to-right order, because each reads the
                // BtnRect its predecessor has just set; reordering the lines moves the buttons and
                // their hit areas.
                SubButton.OptionSetup(e.Graphics, lastRect);
                ReplaceButton.OptionSetup(e.Graphics, SubButton.BtnRect);
                PauseButton.OptionSetup(e.Graphics, ReplaceButton.BtnRect);
                LimitButton.OptionSetup(e.Graphics, PauseButton.BtnRect);
                MatchButton.OptionSetup(e.Graphics, LimitButton.BtnRect);
                F3Button.OptionSetup(e.Graphics, MatchButton.BtnRect);
                F4Button.OptionSetup(e.Graphics, F3Button.BtnRect);
                F5Button.OptionSetup(e.Graphics, F4Button.BtnRect);
                ImmediateSpeed.OptionSetup(e.Graphics, F5Button.BtnRect);
                CodeTips.OptionSetup(e.Graphics, ImmediateSpeed.BtnRect);
            }
        }



        /// <summary>
        /// Builds the badge text: today's count, the total count, then the day counts only once
        /// StartTime differs from its default. A total above 9999 is shown in units of ten thousand
        /// with two decimals, so 9999 stays as it is, while 123456 becomes 12.3456, formatted as
        /// 12.35.
        /// </summary>
        private string ComputeInt()
        {
            int typeCount = GlobalModel.Instance.Record.TypeCount;
            string numberStr = "今" + GlobalModel.Instance.Record.TotayCount + "/总";
            if (typeCount > 9999)
            {
                numberStr += ((typeCount * 1.0 / 10000.0).ToString("0.00")) + "万";
            }
            else
            {
                numberStr += typeCount;
            }

            numberStr += "字/";
            if (GlobalModel.Instance.Record.StartTime != default(DateTime))
            {
                numberStr += "连" + GlobalModel.Instance.Record.ContinuousDays + "/共" + GlobalModel.Instance.Record.TotalDays + "天";
            }
            return numberStr;
        }


        /// <summary>
        /// Hit-tests in a fixed order and the first match wins, using the rectangles from the last
        /// paint. Disabled buttons get the No cursor. A pointer outside every area restores the
        /// split cursor, hides the tooltip and clears _isShown so the next hover shows a tip again.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (SubButton.BtnRect.Contains(e.Location))
            {
                ShowTips(SubTips, SubButton.BtnRect, 25, SubButton.Disabled ? Cursors.No : Cursors.Hand);
            }
            else if (ReplaceButton.BtnRect.Contains(e.Location))
            {
                // The larger offset lifts this tooltip higher because ReplaceTips is the one text
                // with a line break, which makes it two lines tall.
                ShowTips(ReplaceTips, ReplaceButton.BtnRect, 40, ReplaceButton.Disabled ? Cursors.No : Cursors.Hand);
            }
            else if (PauseButton.BtnRect.Contains(e.Location))
            {
                ShowTips(PauseTips, PauseButton.BtnRect, 25, PauseButton.Disabled ? Cursors.No : Cursors.Hand);
            }
            else if (LimitButton.BtnRect.Contains(e.Location))
            {
                ShowTips(LimitTips, LimitButton.BtnRect, 25, LimitButton.Disabled ? Cursors.No : Cursors.Hand);
            }
            else if (MatchButton.BtnRect.Contains(e.Location))
            {
                ShowTips(MatchTips, MatchButton.BtnRect, 25, MatchButton.Disabled ? Cursors.No : Cursors.Default);
            }
            else if (F3Button.BtnRect.Contains(e.Location))
            {
                ShowTips(F3Tips, F3Button.BtnRect, 25, F3Button.Disabled ? Cursors.No : Cursors.Hand);
            }
            else if (F4Button.BtnRect.Contains(e.Location))
            {
                ShowTips(F4Tips, F4Button.BtnRect, 25, F4Button.Disabled ? Cursors.No : Cursors.Hand);
            }
            else if (F5Button.BtnRect.Contains(e.Location))
            {
                ShowTips(F5Tips, F5Button.BtnRect, 25, F5Button.Disabled ? Cursors.No : Cursors.Hand);
            }
            else if (ImmediateSpeed.BtnRect.Contains(e.Location))
            {
                ShowTips(ImmediateTips, ImmediateSpeed.BtnRect, 25, ImmediateSpeed.Disabled ? Cursors.No : Cursors.Hand);
            }
            else if (CodeTips.BtnRect.Contains(e.Location))
            {
                ShowTips(CodeStrTips, CodeTips.BtnRect, 25, CodeTips.Disabled ? Cursors.No : Cursors.Hand);
            }
            else if (RecordRect.Contains(e.Location))
            {
                // The record badge shows its tip with the arrow cursor; no click branch acts on
                // it.
                ShowTips(RecordTips, RecordRect, 25, Cursors.Arrow);
            }
            else
            {
                this.Cursor = Cursors.HSplit;
                TtoolTip.Hide(this);
                _isShown = false;
            }
        }

        /// <summary>
        /// Without these, every mouse move inside one area would show the tooltip again and restart
        /// it; ShowTips re-shows only when nothing is shown or the pointer has moved to a different
        /// rectangle.
        /// </summary>
        bool _isShown;
        Rectangle _shownRect;
        private void ShowTips(string tips, Rectangle rectangle, int yOffset, System.Windows.Forms.Cursor cursor)
        {
            if (!_isShown || _shownRect != rectangle)
            {
                _isShown = true;
                _shownRect = rectangle;
                this.Cursor = cursor;
                // The tip appears yOffset pixels above the rectangle's top, in this control's
                // client coordinates.
                TtoolTip.Show(tips, this, rectangle.X, rectangle.Y - yOffset);
            }
        }

        /// <summary>
        /// Clearing _isShown here lets the tooltip show again on the next entry, even over the same
        /// button.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            this.Cursor = Cursors.Default;
            TtoolTip.Hide(this);
            _isShown = false;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Only right clicks act. Each matching area flips its config flag, copies it into the
        /// button's Value and re-shows the tooltip with the new text; Hide then Show refreshes a
        /// tip that is already open. A disabled button returns before config is touched. The checks
        /// are separate ifs, but the chained layout leaves a one-pixel gap between buttons, so one
        /// click hits at most one.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Config config = GlobalModel.Instance.Config;
                if (SubButton.BtnRect.Contains(e.Location))
                {
                    if (SubButton.Disabled) { return; }
                    config.IsSub = !config.IsSub;
                    SubButton.Value = config.IsSub;
                    TtoolTip.Hide(this);
                    TtoolTip.Show(SubTips, this, SubButton.BtnRect.X, SubButton.BtnRect.Y - 25);

                }
                if (ReplaceButton.BtnRect.Contains(e.Location))
                {
                    if (ReplaceButton.Disabled) { return; }
                    config.IsReplace = !config.IsReplace;
                    ReplaceButton.Value = config.IsReplace;
                    TtoolTip.Hide(this);
                    TtoolTip.Show(ReplaceTips, this, ReplaceButton.BtnRect.X, ReplaceButton.BtnRect.Y - 40);
                }
                if (PauseButton.BtnRect.Contains(e.Location))
                {
                    if (PauseButton.Disabled) { return; }
                    config.IsAutoPause = !config.IsAutoPause;
                    PauseButton.Value = config.IsAutoPause;
                    TtoolTip.Hide(this);
                    TtoolTip.Show(PauseTips, this, PauseButton.BtnRect.X, PauseButton.BtnRect.Y - 25);
                }
                if (LimitButton.BtnRect.Contains(e.Location))
                {
                    if (LimitButton.Disabled) { return; }
                    config.IsLimitSend = !config.IsLimitSend;
                    LimitButton.Value = config.IsLimitSend;
                    TtoolTip.Hide(this);
                    TtoolTip.Show(LimitTips, this, LimitButton.BtnRect.X, LimitButton.BtnRect.Y - 25);
                }
                if (F3Button.BtnRect.Contains(e.Location))
                {
                    config.F3Global.IsGlobal = !config.F3Global.IsGlobal;
                    F3Button.Value = config.F3Global.IsGlobal;
                    TtoolTip.Hide(this);
                    TtoolTip.Show(F3Tips, this, F3Button.BtnRect.X, F3Button.BtnRect.Y - 25);
                }
                if (F4Button.BtnRect.Contains(e.Location))
                {
                    config.F4Global.IsGlobal = !config.F4Global.IsGlobal;
                    F4Button.Value = config.F4Global.IsGlobal;
                    TtoolTip.Hide(this);
                    TtoolTip.Show(F4Tips, this, F4Button.BtnRect.X, F4Button.BtnRect.Y - 25);
                }
                if (F5Button.BtnRect.Contains(e.Location))
                {
                    config.F5Global.IsGlobal = !config.F5Global.IsGlobal;
                    F5Button.Value = config.F5Global.IsGlobal;
                    TtoolTip.Hide(this);
                    TtoolTip.Show(F5Tips, this, F5Button.BtnRect.X, F5Button.BtnRect.Y - 25);
                }
                if (ImmediateSpeed.BtnRect.Contains(e.Location))
                {
                    config.ImmediateSpeed = !config.ImmediateSpeed;
                    ImmediateSpeed.Value = config.ImmediateSpeed;
                    TtoolTip.Hide(this);
                    TtoolTip.Show(ImmediateTips, this, ImmediateSpeed.BtnRect.X, ImmediateSpeed.BtnRect.Y - 25);
                }
                if (CodeTips.BtnRect.Contains(e.Location))
                {
                    config.CodeTips = !config.CodeTips;
                    CodeTips.Value = config.CodeTips;
                    TtoolTip.Hide(this);
                    TtoolTip.Show(CodeStrTips, this, CodeTips.BtnRect.X, CodeTips.BtnRect.Y - 25);
                }
            }
        }

        /// <summary>
        /// Replays a right click at the button's top-left corner, which Rectangle.Contains counts
        /// as inside, so keyboard shortcuts take the same toggle path as the mouse; the tooltip
        /// this opens is hidden a second later.
        /// </summary>
        public void ClickSubBtn()
        {
            OnMouseClick(new MouseEventArgs(MouseButtons.Right, 1, SubButton.BtnRect.X, SubButton.BtnRect.Y, 1));
            DelayHideTips();
        }
        public void ClickReplaceBtn()
        {
            OnMouseClick(new MouseEventArgs(MouseButtons.Right, 1, ReplaceButton.BtnRect.X, ReplaceButton.BtnRect.Y, 1));
            DelayHideTips();
        }
        public void ClickPauseBtn()
        {
            OnMouseClick(new MouseEventArgs(MouseButtons.Right, 1, PauseButton.BtnRect.X, PauseButton.BtnRect.Y, 1));
            DelayHideTips();
        }
        public void ClickLimitBtn()
        {
            OnMouseClick(new MouseEventArgs(MouseButtons.Right, 1, LimitButton.BtnRect.X, LimitButton.BtnRect.Y, 1));
            DelayHideTips();
        }

        public void ClickMatchBtn()
        {
            OnMouseClick(new MouseEventArgs(MouseButtons.Right, 1, MatchButton.BtnRect.X, MatchButton.BtnRect.Y, 1));
            DelayHideTips();
        }

        /// <summary>
        /// Uses a Forms timer, so the tick runs on the UI thread after 1000 ms; stopping inside the
        /// tick makes it fire only once.
        /// </summary>
        private void DelayHideTips()
        {
            System.Windows.Forms.Timer tick = new System.Windows.Forms.Timer();
            tick.Interval = 1000;
            tick.Tick += (sender, args) =>
            {
                TtoolTip.Hide(this);

                tick.Stop();
            };
            tick.Start();
        }


    }

}
