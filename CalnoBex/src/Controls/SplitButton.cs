/*
 * A two-segment on/off switch control: the left half carries the "on" label and the right half the
 * "off" label, and whichever half matches Switch is painted in the selection colors. A click flips
 * Switch only while the control is enabled and AllowUserUse is true, and every assignment to
 * Switch repaints and raises ChangeSwitch. Each color property updates a cached SolidBrush,
 * because painting reads the brushes rather than the color fields. OnPaint draws the background
 * halves first and the labels on top, and Dispose releases the four brushes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Base;
using System.ComponentModel;

namespace CalnoBex.Controls
{
    [DefaultEvent("Click")]
    public partial class SplitButton : UserControl
    {
        /// <summary>
        /// 按钮状态变换
        /// </summary>
        public enum SwitchState
        {
            /// <summary>
            /// 开
            /// </summary>
            On = 0,
            /// <summary>
            /// 关
            /// </summary>
            Off = 1
        }

        #region 按钮属性
        private Color _selectionForeColor = Color.White;
        /// <summary>
        /// 选中时的按钮前景
        /// </summary>
        [Category("按钮样式"), Description("选中时的按钮前景")]
        public Color SelectionForeColor
        {
            get { return _selectionForeColor; }
            set
            {
                _selectionForeColor = value;
                // The brush, not the field, is what DrawText uses, so both must change together or
                // the getter and the painted color drift apart.
                SelectionForeBrush.Color = value;
                Invalidate();
            }
        }

        private Color _selectionBackColor = Color.FromArgb(93, 151, 165);
        /// <summary>
        /// 选中时的按钮背景
        /// </summary>
        [Category("按钮样式"), Description("选中时的按钮背景")]
        public Color SelectionBackColor
        {
            get { return _selectionBackColor; }
            set
            {
                _selectionBackColor = value;
                // DrawBackGround fills the selected half with this brush, so the repaint shows the
                // new color at once.
                SelectionBackBrush.Color = value;
                Invalidate();
            }
        }

        private Color _noSelectionBackColor = Color.FromArgb(80, 80, 80);
        /// <summary>
        /// 未选中时的按钮背景
        /// </summary>
        [Category("按钮样式"), Description("未选中时的按钮背景")]
        public Color NoSelectionBackColor
        {
            get { return _noSelectionBackColor; }
            set
            {
                _noSelectionBackColor = value;
                NoSelectionBackBrush.Color = value;
                Invalidate();
            }
        }

        private Color _noSelectionForeColor = Color.FromArgb(54, 54, 54);
        /// <summary>
        /// 未选中时的按钮前景
        /// </summary>
        [Category("按钮样式"), Description("未选中时的按钮前景")]
        public Color NoSelectionForeColor
        {
            get { return _noSelectionForeColor; }
            set
            {
                _noSelectionForeColor = value;
                NoSelectionForeBrush.Color = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Defaults to On, the enum's zero value, so a new control starts with the left half
        /// selected.
        /// </summary>
        private SwitchState _switch;
        /// <summary>
        /// 开关状态
        /// </summary>
        [Category("按钮样式"), Description("开关状态")]
        public SwitchState Switch
        {
            get { return _switch; }
            set
            {
                // The setter has no equality check, so assigning the current value still repaints
                // and still raises ChangeSwitch.
                _switch = value;
                Invalidate();
                // Raised after Invalidate, so handlers reading Switch already see the new state.
                OnChangeSwitch(new TyEventArgs<SwitchState>(value));
            }
        }

        private string _switchOnStr = "开";
        /// <summary>
        /// 开关打开时的文字显示
        /// </summary>
        [Category("按钮样式"), Description("开关打开时的文字显示")]
        public string SwitchOnStr
        {
            get { return _switchOnStr; }
            set
            {
                _switchOnStr = value;
                Invalidate();
            }
        }

        private string _switchOffStr = "关";
        /// <summary>
        /// 开关关闭时的文字显示
        /// </summary>
        [Category("按钮样式"), Description("开关关闭时的文字显示")]
        public string SwitchOffStr
        {
            get { return _switchOffStr; }
            set
            {
                _switchOffStr = value;
                Invalidate();
            }
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// 改变按钮的选择状态
        /// </summary>
        public event EventHandler<TyEventArgs<SplitButton.SwitchState>> ChangeSwitch;
        /// <summary>
        /// 引发改变按钮的选择状态事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnChangeSwitch(TyEventArgs<SplitButton.SwitchState> e)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot turn the call into a null invocation.
            EventHandler<TyEventArgs<SplitButton.SwitchState>> handler = ChangeSwitch;
            if (handler != null)
                handler(this, e);
        }



        /// <summary>
        /// Only blocks the click toggle in SplitButton_Click; code can still set Switch, and the
        /// control is still painted as enabled.
        /// </summary>
        private bool _allowUserUse = true;
        /// <summary>
        /// 能否被用户使用
        /// </summary>
        [Category("按钮样式"), Description("能否被用户使用")]
        [DefaultValue(true)]
        public bool AllowUserUse
        {
            get
            {
                return _allowUserUse;
            }
            set
            {
                _allowUserUse = value;
            }
        }
        #endregion

        /// <summary>
        /// These initial colors repeat the color field defaults; since painting uses the brushes
        /// and the getters return the fields, the two sets of defaults must agree.
        /// </summary>
        private SolidBrush SelectionForeBrush = new SolidBrush(Color.White);
        private SolidBrush SelectionBackBrush = new SolidBrush(Color.FromArgb(93, 151, 165));
        private SolidBrush NoSelectionBackBrush = new SolidBrush(Color.FromArgb(80, 80, 80));
        private SolidBrush NoSelectionForeBrush = new SolidBrush(Color.FromArgb(54, 54, 54));

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitButton"/> class.
        /// </summary>
        public SplitButton()
        {
            InitializeComponent();

            // DoubleBuffered is protected on Control, so it is set through reflection; painting
            // then goes to an off-screen buffer before reaching the screen.
            GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(this, true, null);


            // Enabled decides between the gray scheme and the two-color scheme in both draw
            // methods, so any change must trigger a repaint.
            EnabledChanged += (sender, args) =>
            {
                Invalidate();
            };
            Click += SplitButton_Click;
        }

        /// <summary>
        /// Splits the button_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void SplitButton_Click(object sender, EventArgs e)
        {
            // Flips between the two states; the assignment goes through the Switch setter, so the
            // click also repaints and raises ChangeSwitch.
            if (Enabled && AllowUserUse)
                Switch = Switch == SwitchState.On ? SwitchState.Off : SwitchState.On;//开关状态取反
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Background before text, otherwise the filled rectangles would cover the labels.
            DrawBackGround(e.Graphics);
            DrawText(e.Graphics);
        }

        /// <summary>
        /// Draws the text.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        protected virtual void DrawText(Graphics graphics)
        {
            Size sizeOn = TextRenderer.MeasureText(SwitchOnStr, Font);
            // Integer division centers the text vertically: with Height 20 and a text height of
            // 12, y = 10 - 6 = 4.
            int yPosition = Height / 2 - sizeOn.Height / 2;

            int hw = Width / 2;

            Size sizeOff = TextRenderer.MeasureText(SwitchOffStr, Font);

            // The label on the selected side gets the selection foreground, the other side the
            // unselected one; the offBrush line mirrors this choice.
            SolidBrush onBrush = Switch == SwitchState.On ? SelectionForeBrush : NoSelectionForeBrush;
            SolidBrush offBrush = Switch == SwitchState.On ? NoSelectionForeBrush : SelectionForeBrush;

            // When disabled, both labels use the unselected foreground, so neither side looks
            // selected.
            if (!Enabled)
            {
                onBrush = NoSelectionForeBrush;
                offBrush = onBrush;
            }

            // Each label is centered in its own half with a 2-pixel shift right: with Width 60 (hw
            // 30) and a 16-pixel label, the on text starts at 15 - 8 + 2 = 9 and the off text at
            // 30 + 15 - 8 + 2 = 39.
            graphics.DrawString(SwitchOnStr, Font, onBrush, hw / 2 - sizeOn.Width / 2 + 2, yPosition);
            graphics.DrawString(SwitchOffStr, Font, offBrush, hw + hw / 2 - sizeOff.Width / 2 + 2, yPosition);
        }

        /// <summary>
        /// Draws the back ground.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        protected virtual void DrawBackGround(Graphics graphics)
        {
            int startSelectPoint = 0;
            int hw = Width / 2;
            // These defaults equal the On case, so the switch below only has to move the selected
            // block for Off.
            int startNoSelectPoint = hw;
            if (Enabled)
            {
                switch (Switch)
                {
                    case SwitchState.On:
                        startSelectPoint = 0;
                        startNoSelectPoint = hw;
                        break;
                    case SwitchState.Off:
                        startSelectPoint = hw;
                        startNoSelectPoint = 0;
                        break;
                }
                // Each half is hw wide, starting at 0 or hw, so the selected color lands on the
                // left for On and on the right for Off.
                graphics.FillRectangle(SelectionBackBrush, startSelectPoint, 0, hw, Height);
                graphics.FillRectangle(NoSelectionBackBrush, startNoSelectPoint, 0, hw, Height);
            }
            else
                graphics.FillRectangle(NoSelectionBackBrush, 0, 0, Width, Height);
        }

        #region 释放资源
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components comes from the designer file and stays null unless designer-created
            // components were added to it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The brushes are released only when called through Dispose(true); on the finalizer
            // path (disposing false) they are left alone.
            if (disposing)
            {
                SelectionForeBrush.Dispose();
                SelectionBackBrush.Dispose();
                NoSelectionBackBrush.Dispose();
                NoSelectionForeBrush.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
