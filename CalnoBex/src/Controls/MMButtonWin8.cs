/*
 * Draws a flat, custom-painted button whose fill, border and text colours come from cached brushes
 * and pens that are rebuilt whenever their colour or width property changes. Mouse events move a
 * private visual style between Normal, Moving and Down, and each change repaints the button. When
 * HasSelectedFunc is on, a click sets or toggles Selected. A button that becomes selected clears
 * Selected on every other MMButtonWin8 that shares its parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace CalnoBex.Controls
{
    /// <summary>
    /// Double-clicking the control in the designer wires up Click.
    /// </summary>
    [DefaultEvent("Click")]
    public sealed class MMButtonWin8 : UserControl
    {
        private Color _buttonBackColor = Color.FromArgb(14, 104, 219);
        [DisplayName("背景颜色"), Category("外观")]
        public Color ButtonBackColor
        {
            get { return _buttonBackColor; }
            set
            {
                // Replacing the brush here means the next paint uses the new colour; until then
                // BackBrush builds the brush lazily.
                _buttonBackColor = value;
                _backBrush?.Dispose();
                _backBrush = new SolidBrush(value);
                this.Invalidate();
            }
        }

        private Color _borderColor = Color.FromArgb(3, 81, 180);

        [DisplayName("边框颜色"), Category("外观")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                // The pen is rebuilt with the current PenWidth, so changing the colour keeps the
                // width.
                _borderPen?.Dispose();
                _borderPen = new Pen(this.BorderColor, PenWidth);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Both stay null until first read through BackBrush or BorderPen, or until a colour or
        /// width setter replaces them.
        /// </summary>
        private SolidBrush _backBrush;
        private Pen _borderPen;
        private Style _btnStyle;
        private string _textShow;

        private bool _selected = false;

        private SolidBrush _unSelectBrush = new SolidBrush(Color.White);

        private IContainer components = null;

        public MMButtonWin8()
        {
            InitializeComponent();
            // DoubleBuffered is protected, so it is set through reflection with NonPublic binding;
            // without it the repaint on every mouse state change would flicker.
            this.GetType()
                .GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(this, true, null);
            // Enter sets Moving, down sets Down, up returns to Moving because the pointer is still
            // over the control, and leave sets Normal; every assignment invalidates.
            MouseEnter += (sender, args) => { BtnStyle = Style.Moving; };
            MouseLeave += (sender, args) => { BtnStyle = Style.Normal; };
            MouseDown += (sender, args) => { BtnStyle = Style.Down; };
            MouseUp += (sender, args) => { BtnStyle = Style.Moving; };
            this.ForeColor = Color.White;
        }

        /// <summary>
        /// The default of 3 feeds both BorderPen and the border inset computed in OnPaint.
        /// </summary>
        private int _penWidth = 3;
        [DisplayName("未选颜色"), Category("外观")]
        public Color UnSelectColor
        {
            get { return _unSelectColor; }
            set
            {
                _unSelectColor = value;
                // The existing brush is recoloured in place rather than replaced.
                _unSelectBrush.Color = value;
                this.Invalidate();
            }
        }

        private bool _hasSelectedFunc;

        [DisplayName("是否可选"), Category("外观")]
        public bool HasSelectedFunc
        {
            get { return _hasSelectedFunc; }
            set
            {
                // The handler is added or removed on each assignment, so clicks change Selected
                // only while this flag is true.
                _hasSelectedFunc = value;
                if (value)
                {
                    this.Click -= MMButtonWin8_Click;
                    this.Click += MMButtonWin8_Click;
                }
                else
                {
                    this.Click -= MMButtonWin8_Click;
                }
            }
        }

        private void MMButtonWin8_Click(object sender, EventArgs e)
        {
            // A radio button only turns itself on; it is turned off when another button's BtnMutex
            // clears it.
            if (IsRadioBtn)
            {
                Selected = true;
            }
            else
            {
                Selected = !Selected;
            }
        }

        [DisplayName("选择状态"), Category("外观")]
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Assigning the same value does nothing, so there is no repaint and no sibling
                // scan.
                if (_selected != value)
                {
                    _selected = value;
                    BtnMutex();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Runs only after Selected becomes true and the button has a parent; IsRadioBtn is not
        /// checked here.
        /// </summary>
        private void BtnMutex()
        {
            if (!Selected)
            {
                return;
            }
            if (Parent == null)
            {
                return;
            }
            int len = Parent.Controls.Count;
            for (int i = 0; i < len; i++)
            {
                // The exact runtime type must match, so controls of other types in the same parent
                // are never touched.
                if (Parent.Controls[i].GetType() != this.GetType())
                {
                    continue;
                }
                MMButtonWin8 mmBtn = Parent.Controls[i] as MMButtonWin8;
                if (mmBtn != null)
                {
                    if (mmBtn != this)
                    {
                        // This re-enters the sibling's Selected setter, and its own BtnMutex
                        // returns at once because it is now unselected.
                        mmBtn.Selected = false;
                        mmBtn.Invalidate();
                    }
                }
            }
        }

        [DisplayName("是否单选")]
        [Category("外观")]
        public bool IsRadioBtn { get; set; }

        private SolidBrush BackBrush
        {
            get
            {
                return _backBrush ?? (_backBrush = new SolidBrush(ButtonBackColor));
            }
        }

        private Pen BorderPen
        {
            get
            {
                return _borderPen ?? (_borderPen = new Pen(BorderColor, PenWidth));
            }
        }

        [DisplayName("显示文字"), Category("外观")]
        public string TextShow
        {
            get { return _textShow; }
            set
            {
                _textShow = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Only the mouse handlers in the constructor assign this, and each assignment repaints.
        /// </summary>
        private Style BtnStyle
        {
            get
            {
                return _btnStyle;
            }
            set
            {
                _btnStyle = value;
                this.Invalidate();
            }
        }

        [DisplayName("画笔大小"), Category("外观")]
        public int PenWidth
        {
            get { return _penWidth; }
            set
            {
                _penWidth = value;
                // The border pen is rebuilt with the new width and the current BorderColor.
                _borderPen?.Dispose();
                _borderPen = new Pen(this.BorderColor, value);
                this.Invalidate();
            }
        }

        private Color _unSelectColor = Color.White;

        /// <summary>
        /// Disabled buttons use fixed greys. Enabled buttons use BorderPen; in selectable mode they
        /// are filled only while selected and otherwise use a transparent brush.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Pen borderPen;
            SolidBrush brush;
            Color fontColor = this.ForeColor;
            if (this.Enabled)
            {
                borderPen = BorderPen;
                if (HasSelectedFunc)
                {
                    brush = Selected ? BackBrush : new SolidBrush(Color.Transparent);
                }
                else
                {
                    brush = BackBrush;
                }
            }
            else
            {
                borderPen = new Pen(Color.FromArgb(221, 221, 221));
                brush = new SolidBrush(Color.FromArgb(130, 130, 130));
                fontColor = Color.FromArgb(223, 223, 223);
            }

            SizeF fontLen = e.Graphics.MeasureString(TextShow, this.Font);
            // The text is centred vertically and moved down one pixel; Height/2 is integer
            // division, so with Height 23 and a text height of 14 this gives 11 - 7 + 1 = 5.
            float yAxis = (this.Height / 2) - (fontLen.Height / 2) + 1;
            if (this.Enabled)
            {
                switch (BtnStyle)
                {
                    case Style.Moving:
                        // Hovering replaces any earlier fill, including the transparent one, with
                        // ButtonBackColor at alpha 200.
                        if (brush != _backBrush) brush.Dispose();
                        brush = new SolidBrush(Color.FromArgb(200, this.ButtonBackColor));
                        break;
                    case Style.Down:
                        // Pressing only moves the text down one more pixel; the fill stays as
                        // chosen above.
                        yAxis++;
                        break;
                }
            }
            // Only the clip rectangle is filled, so a partial repaint leaves the rest of the
            // button untouched.
            e.Graphics.FillRectangle(brush, e.ClipRectangle);
            int penSize = 0;///画笔大小
            // The border inset is 0 for PenWidth 1, 1 for widths 2 and 3, and PenWidth - 2 above
            // that; for example, 5 gives 3.
            if (PenWidth > 1 && PenWidth <= 2)
            {
                penSize = PenWidth - 1;
            }
            else if (PenWidth > 2)
            {
                penSize = PenWidth - 2;
            }
            // Width and height are reduced by the pen width, not by the inset.
            e.Graphics.DrawRectangle(borderPen, penSize, penSize, this.Width - this.BorderPen.Width,
                    this.Height - this.BorderPen.Width);
            SolidBrush fontBrush = new SolidBrush(fontColor);
            // The text uses UnSelectColor whenever Selected is false, whatever HasSelectedFunc or
            // Enabled are.
            if (!Selected)
            {
                fontBrush.Dispose();
                fontBrush = _unSelectBrush;
            }
            e.Graphics.DrawString(TextShow, this.Font, fontBrush,
                new PointF((this.Width / 2) - (fontLen.Width / 2), yAxis));
            if (fontBrush != _unSelectBrush) fontBrush.Dispose();
            if (brush != _backBrush) brush.Dispose();
            if (borderPen != _borderPen) borderPen.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the defaults: a 200 by 23 size, no margin, a hand cursor and a bold font.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.Cursor = Cursors.Hand;
            this.Font = new Font("宋体", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new Padding(0);
            this.Name = "MMButtonWin8";
            this.Size = new Size(200, 23);
            this.ResumeLayout(false);
        }
    }
}
