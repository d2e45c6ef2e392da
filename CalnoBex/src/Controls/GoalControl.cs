/*
 * A three-segment readout that splits its width into equal thirds for Speed, Jj and Mc. Each
 * segment gets a coloured fill, a dark border, and its value drawn as centred text. Only the Speed
 * segment scales its fill width and transparency with its value, relative to 180; the other two
 * are always filled fully. Setting a value invalidates only that value's segment rectangle. Those
 * rectangles are recomputed in OnPaint, so they reflect the size at the last paint.
 */
using System.Windows.Forms;
using System.Drawing;

namespace CalnoBex.Controls
{
    /// <summary>
    /// 
    /// 进度条样式控件
    /// (1) 绘制分三段， Rect1
    /// (2) 填充参数+绘制背景，使用单色画刷覆盖
    /// 绘制背景：使用透明色（AlphaShown， AlphaMin）绘制
    ///     根据宽度==>值绘制
    ///     FillBrush 透明度（Start, Max） ==> 宽度（0, Width）
    /// 
    /// </summary>
    public partial class GoalControl : UserControl
    {
        private int _w1;
        /// <summary>
        /// Rect0 (the Speed segment) is rebuilt only when the segment width changes.
        /// </summary>
        private int W1 {
            get { return this._w1; }
            set
            {
                if (this._w1 != value)
                {
                    this._w1 = value; this.Rect0 = new Rectangle(0, 0, value, this.Height);
                }
            }
        }

        private int _w2;
        /// <summary>
        /// W2 is the x position of the Mc segment; Rect2 still uses W1 as its width.
        /// </summary>
        private int W2 {
            get { return this._w2; }
            set
            {
                if (this._w2 != value)
                {
                    this._w2 = value;
                }
            }
        }

        /// <summary>
        /// 描边
        /// </summary>
        private Pen BorderPen;

        /// <summary>
        /// 文字颜色
        /// </summary>
        private SolidBrush TextBrushes {
            get; set;
        }

        private double _speed;
        /// <summary>
        /// 车速
        /// </summary>
        public double Speed {
            get { return this._speed; }
            set
            {
                // Only the Speed segment is invalidated, using the rectangle from the last paint.
                this._speed = value; this.Invalidate(Rect0);
            }
        }

        private double _jj;
        /// <summary>
        /// 甲基
        /// </summary>
        public double Jj {
            get { return this._jj; }
            set { this._jj = value; this.Invalidate(Rect1); }
        }

        private double _mc;
        /// <summary>
        /// 摩擦
        /// </summary>
        public double Mc {
            get { return this._mc; }
            set { this._mc = value; this.Invalidate(Rect2); }
        }

        private Rectangle Rect1;
        private Rectangle Rect2;
        private Rectangle Rect0;


        private Color _speedBackColor = Color.FromArgb(220, 88, 0);
        public Color SpeedBackColor {
            get { return this._speedBackColor; }
            // Each paint overwrites this brush's alpha, so only the colour's RGB affects the Speed
            // fill.
            set { this._speedBackColor = value; this.SpeedFillSb = new SolidBrush(value); this.Invalidate(this.Rect0); }
        }
        private Color _jjBackColor = Color.FromArgb(0, 104, 220);
        public Color JjBackColor {
            get { return this._jjBackColor; }
            set
            {
                this._jjBackColor = value;
                // Unlike Speed, the Jj and Mc brushes keep the colour exactly as given, including
                // alpha, because OnPaint never changes them.
                this.JjFillSb = new SolidBrush(value);
                this.Invalidate(this.Rect1);
            }
        }
        private Color _mcBackColor = Color.FromArgb(175, 32, 196);
        public Color McBackColor {
            get { return this._mcBackColor; }
            set
            {
                this._mcBackColor = value;
                this.McFillSb = new SolidBrush(value);
                this.Invalidate(this.Rect2);
            }
        }


        /// <summary>
        /// 内嵌填充
        /// </summary>
        private SolidBrush SpeedFillSb;

        /// <summary>
        /// 内嵌填充
        /// </summary>
        private SolidBrush JjFillSb;

        /// <summary>
        /// 内嵌填充
        /// </summary>
        private SolidBrush McFillSb;

        private readonly Pen BorderPen2 = new Pen(Color.FromArgb(56, 56, 67));

        private Color _foreColor = Color.GhostWhite;
        public override Color ForeColor {
            get { return this._foreColor; }
            // The shared text brush is recoloured in place when it exists, and the whole control
            // is repainted because all three texts use it.
            set { this._foreColor = value; if (this.TextBrushes != null) this.TextBrushes.Color = value; this.Invalidate(); }
        }

        /// <summary>
        /// 速度面板能得到的最大数值，默认180
        /// </summary>
        private const int SpeedShown = 180;
        /// <summary>
        /// 透明度展示：AlphaShown
        /// 底色
        /// </summary>
        private const int AlphaShown = 210;
        /// <summary>
        /// 透明度展示：AlphaShownMin 最小值为80，最大为AlphaShown
        /// 底色
        /// </summary>
        private const int AlphaShownMin = 80;

        public GoalControl()
        {
            this.InitializeComponent();
            // UserPaint, AllPaintingInWmPaint and DoubleBuffer together make OnPaint draw
            // everything off-screen to reduce flicker.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.BorderPen = DalneTo.Data.DrawModel.BorderPen(DalneTo.Data.DrawModel.BaseColor);
            this.TextBrushes = DalneTo.Data.DrawModel.TextBrushes(this.ForeColor);

            // Each null check keeps a brush already created by a colour setter and otherwise
            // builds one from the default colour.
            if (this.SpeedFillSb == null) this.SpeedFillSb = new SolidBrush(this.SpeedBackColor);
            if (this.JjFillSb == null) this.JjFillSb = new SolidBrush(this.JjBackColor);
            if (this.McFillSb == null) this.McFillSb = new SolidBrush(this.McBackColor);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            // With Width 150, W1 is 50 and W2 is 100, so the segments start at x = 0, 50 and 100,
            // each 50 px wide.
            this.W1 = this.Width / 3; this.W2 = (this.Width * 2) / 3;
            this.Rect1 = new Rectangle(W1, 0, W1, this.Height);
            this.Rect2 = new Rectangle(W2, 0, W1, this.Height);

            // All offsets are zero, so the drawing below uses plain segment coordinates.
            int offy = 0, offh = 0;
            int x = 0;
            {
                #region 绘制背景填充
                // For Speed 90, speedRaw is 0.5, the fill width is 25 of 50 px, and alpha is 105.
                // For Speed 20, alpha would be 23.3 and is raised to 80. Above 180, alpha is
                // capped at 210, but the fill width is not capped; the overflow is painted over by
                // the Jj fill.
                var speedRaw = this.Speed * 1.0 / GoalControl.SpeedShown;
                var speedWidth = (int)(speedRaw * W1);
                var alpha = speedRaw * AlphaShown;
                alpha = alpha < AlphaShownMin ? AlphaShownMin :
                        (alpha >= AlphaShown ? AlphaShown : alpha);
                this.SpeedFillSb.Color = Color.FromArgb((int)alpha, this.SpeedBackColor);

                g.FillRectangle(this.SpeedFillSb, 0, offy, speedWidth - x, this.Height - offh);
                // The border is W1 - 1 wide because DrawRectangle covers one pixel more than its
                // width.
                g.DrawRectangle(this.BorderPen2, 0, offy, this.W1 - x - 1, this.Height - offh - 1);

                // The Jj fill starts one pixel left and is one pixel wider, covering the Speed
                // border's right edge.
                g.FillRectangle(this.JjFillSb, W1 - 1, offy, W1 - x + 1, this.Height - offh);
                g.DrawRectangle(this.BorderPen2, W1 - 1, offy, W1 - x, this.Height - offh - 1);

                // The Mc fill and border extend 5 px past W1, so widths not divisible by 3 still
                // reach the right edge; anything beyond the control is clipped.
                g.FillRectangle(this.McFillSb, (W1 * 2) - 1, offy, W1 - x + 5, this.Height - offh);
                g.DrawRectangle(this.BorderPen2, (W1 * 2) - 1, offy, W1 - x + 4, this.Height - offh - 1);
                #endregion
            }

            #region 绘制数据
            this.DrawData(g, this.Rect0, this.Speed, 0);
            this.DrawData(g, this.Rect1, this.Jj, 0);
            this.DrawData(g, this.Rect2, this.Mc, 0);
            #endregion
        }

        /// <summary>
        /// 绘制数据
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="data"></param>
        private void DrawData(Graphics g, Rectangle rect, double data, int offX)
        {
            // Values are shown with two decimals, for example 3.5 as "3.50".
            var str = data.ToString("0.00");
            var sizef = GetSizeF(str, g);
            // The text is vertically centred in the control, then moved 1 px down.
            var y = this.Height / 2 - sizef.Height / 2f + 1;
            // The text is horizontally centred in the segment; offX shifts it further, and all
            // current callers pass 0.
            g.DrawString(str, this.Font, TextBrushes, rect.X + rect.Width / 2 - sizef.Width / 2f + offX, y);
        }

        /// <summary>
        /// 获取文字长度
        /// </summary>
        /// <param name="str"></param>
        /// <param name="g"></param>
        /// <returns></returns>
        private SizeF GetSizeF(string str, Graphics g)
        {
            // MeasureString uses the same GDI+ measuring as DrawString, so the centring matches
            // the drawn text.
            return g.MeasureString(str, this.Font);
        }

    }
}
