/*
 * A collapsible panel built on a horizontal SplitContainer, where the top panel (Panel1) is
 * painted as a header button and the bottom panel (Panel2) holds the content. Left-clicking the
 * header toggles StyleLayout. That setting either collapses Panel2 and shrinks the control to the
 * header height, or shows Panel2 and restores the remembered expanded height; it then raises
 * BtnLayoutChange. Mouse events on the header change a private button state that triggers a
 * repaint. Each paint fills the background, draws the title, then draws the half of BtnImage that
 * matches the current layout. SetLimitHeight stores the expanded height that later toggles
 * restore.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Base;

namespace CalnoBex.Controls
{
    public sealed class ContractionPanel : SplitContainer
    {
        /// <summary>
        /// Btn图标样式布局
        /// </summary>
        public enum BtnImageLayout
        {
            Contraction, Open
        }

        private System.ComponentModel.IContainer components;

        private int _btnHeight = 20;
        /// <summary>
        /// 按钮高度
        /// </summary>
        [Category("可收缩面板"), Description("按钮高度：默认20")]
        public int BtnHeight
        {
            // The getter never reports less than 20, but the setter passes the raw value to
            // SplitterWidth, so setting 12 gives SplitterWidth 12 while BtnHeight reads 20.
            get { return _btnHeight < 20 ? 20 : _btnHeight; }
            set
            {
                _btnHeight = value;
                SplitterWidth = value;
            }
        }

        private string _btnTitle = "按钮文字";
        /// <summary>
        /// 按钮标题
        /// </summary>
        [Category("可收缩面板"), Description("按钮文字")]
        public string BtnTitle
        {
            get { return _btnTitle; }
            set { _btnTitle = value; }
        }
        private Color _btnBackColor;
        /// <summary>
        /// 按钮默认背景颜色
        /// </summary>
        [Category("可收缩面板"), Description("按钮背景默认颜色")]
        public Color BtnBackColor
        {
            get { return _btnBackColor; }
            set
            {
                _btnBackColor = value;
                // The shared brush is recoloured in place rather than replaced, so the next
                // Normal-state paint of Panel1 picks up the new colour.
                this.BtnBackBrush.Color = value;
                this.Panel1.Invalidate();
            }
        }
        private Color _btnHoverColor;
        /// <summary>
        /// 按钮悬停背景颜色
        /// </summary>
        [Category("可收缩面板"), Description("按钮背景鼠标悬停颜色")]
        public Color BtnHoverColor
        {
            get { return _btnHoverColor; }
            set
            {
                _btnHoverColor = value;
                // The colour is taken as given, including its alpha, replacing the default
                // semi-transparent Aqua.
                this.BtnHoverBrush.Color = value;
                this.Panel1.Invalidate();
            }
        }

        private EButtonStyle _style;
        /// <summary>
        /// The button state only affects drawing, so every mouse transition that sets it repaints
        /// the header.
        /// </summary>
        private EButtonStyle Style { get { return _style; } set { _style = value; this.Panel1.Invalidate(); } }

        private Bitmap _btnImage;
        /// <summary>
        /// 按钮图标
        /// </summary>
        [Category("可收缩面板"), Description("按钮附加背景图标，默认分二层。默认第一层为收缩样式，第二层为展开样式")]
        public Bitmap BtnImage
        {
            get { return _btnImage; }
            set
            {
                _btnImage = value;
                this.Panel1.Invalidate();
            }
        }
        private BtnImageLayout _btnLayout = BtnImageLayout.Open;
        /// <summary>
        /// The lock object is static, so it is shared by every ContractionPanel instance.
        /// </summary>
        private static readonly object BtnLayoutObject = new object();
        /// <summary>
        /// 按钮图标布局
        /// </summary>
        [Category("可收缩面板"), Description("当前显示状态，默认为展开")]
        public BtnImageLayout StyleLayout
        {
            get { return _btnLayout; }
            set
            {
                _btnLayout = value;
                lock (BtnLayoutObject)
                {
                    // Any value other than Open collapses Panel2.
                    this.Panel2Collapsed = value != ContractionPanel.BtnImageLayout.Open;
                    // With the default LastHeight of 181, collapsing sets Height to BtnHeight (at
                    // least 20) and expanding restores 181.
                    this.Height = value == BtnImageLayout.Open ? this.LastHeight : this.BtnHeight;
                }
                this.Panel1.Invalidate();
                // The event is raised only after Panel2 and the height have changed, so handlers
                // see the new size.
                this.OnBtnLayoutChange(new TyEventArgs<BtnImageLayout>(value, null));
            }
        }

        public event EventHandler<TyEventArgs<BtnImageLayout>> BtnLayoutChange;

        private void OnBtnLayoutChange(TyEventArgs<BtnImageLayout> e)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler<TyEventArgs<ContractionPanel.BtnImageLayout>> btnLayoutChange = this.BtnLayoutChange;
            if (btnLayoutChange != null)
                btnLayoutChange(this, e);
        }

        /// <summary>
        /// 展开模式下 Panel1的高度信息
        /// </summary>
        private int LastHeight = 181;

        private SolidBrush BtnBackBrush = new SolidBrush(Color.Aqua);
        private SolidBrush BtnHoverBrush = new SolidBrush(Color.FromArgb(200, Color.Aqua));

        public ContractionPanel()
        {
            // DoubleBuffered is protected on Panel, so reflection is used to enable it on both
            // panels and reduce flicker when the header repaints on hover and click.
            this.Panel1.GetType()
                    .GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(this.Panel1, true, null);
            this.Panel2.GetType()
                    .GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(this.Panel2, true, null);

            this.SplitterWidth = 1;
            this.Orientation = Orientation.Horizontal;

            this.Padding = new Padding(0);
            this.Margin = new Padding(0);

            // A minimum of 20 matches the lowest value BtnHeight can report.
            this.Panel1MinSize = 20;
            this.Panel2MinSize = 0;
            this.MinimumSize = new Size(20, 20);

            // With the splitter fixed and Panel1 as the fixed panel, height changes made by
            // StyleLayout or SetLimitHeight resize only Panel2.
            this.IsSplitterFixed = true;

            this.FixedPanel = FixedPanel.Panel1;

            this.Panel1.Paint += Panel1_Paint;
            // The state goes Hover on enter, Down on press, and Normal on release or leave, so
            // after a click the header shows Normal even while the pointer is still over it.
            this.Panel1.MouseEnter += (S, A) => { Style = EButtonStyle.Hover; };
            this.Panel1.MouseDown += (S, A) => { Style = EButtonStyle.Down; };
            this.Panel1.MouseUp += (S, A) => { Style = EButtonStyle.Normal; };
            this.Panel1.MouseLeave += (S, A) => { Style = EButtonStyle.Normal; };
            this.Panel1.MouseClick += Panel1_MouseClick;
        }

        /// <summary>
        /// 点击无法弹出菜单，只能切换StyleLayout样式
        /// </summary>
        public void ChangeStyleLayout()
        {
            this.StyleLayout = StyleLayout == BtnImageLayout.Open ? BtnImageLayout.Contraction : BtnImageLayout.Open;
        }

        private void Panel1_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button toggles the layout; other buttons only change the pressed look.
            if (e.Button == MouseButtons.Left)
            {
                ChangeStyleLayout();
            }
        }
        private void Panel1_Paint(object sender, PaintEventArgs e)
        {
            // The background is drawn first so the title and icon are painted over it.
            DrawBtnBackground(Style, e.Graphics);
            DrawBtnTitle(Style, e.Graphics);
            DrawBtnImage(Style, e.Graphics);
        }
        private void DrawBtnBackground(EButtonStyle style, Graphics g)
        {
            switch (style)
            {
                case EButtonStyle.Normal:
                    g.FillRectangle(BtnBackBrush, Panel1.DisplayRectangle);
                    break;
                case EButtonStyle.Hover:
                case EButtonStyle.Down:
                    g.FillRectangle(BtnHoverBrush, Panel1.DisplayRectangle);
                    break;
            }
        }
        private void DrawBtnImage(EButtonStyle style, Graphics g)
        {
            // GetBtnImage builds a new bitmap on every paint, which is disposed after drawing.
            Bitmap bmp = GetBtnImage(this.StyleLayout);
            if (bmp == null) return;

            // The icon is right-aligned with a 5 px margin and vertically centred; with Panel1 at
            // 200x20 and a 16x16 icon it lands at (179, 2).
            Point P = new Point(Panel1.Width - bmp.Width - 5, Panel1.Height / 2 - bmp.Height / 2);
            g.DrawImage(bmp, P);
            bmp.Dispose();
        }
        private Bitmap GetBtnImage(BtnImageLayout layout)
        {
            Bitmap b = null;
            if (BtnImage != null)
            {
                // BtnImage is treated as two halves stacked vertically; the half height uses
                // integer division, so a 16x33 image yields 16x16 slices.
                b = new Bitmap(BtnImage.Width, BtnImage.Height / 2);
                Graphics g = Graphics.FromImage(b);
                int sourceY = 0;
                // Open takes the lower half (sourceY equals the slice height) and Contraction
                // takes the upper half; for a 16x32 image, Open copies rows 16–31.
                if (layout == BtnImageLayout.Open)
                {
                    sourceY = b.Height;
                }
                else
                {
                    sourceY = 0;
                }
                g.DrawImage(BtnImage, new Rectangle(0, 0, b.Width, b.Height), new Rectangle(0, sourceY, b.Width, b.Height), GraphicsUnit.Pixel);
                g.Dispose();
            }
            return b;
        }
        private void DrawBtnTitle(EButtonStyle style, Graphics g)
        {
            // A null, empty or whitespace-only title draws nothing.
            if (string.IsNullOrWhiteSpace(BtnTitle)) return;

            Size sizef = TextRenderer.MeasureText(g, BtnTitle, Font);

            // The title sits 1 px from the left edge and is vertically centred using the height
            // measured by TextRenderer.
            Point P = new Point(1, Panel1.Height / 2 - sizef.Height / 2);
            switch (style)
            {
                case EButtonStyle.Normal:
                case EButtonStyle.Hover:
                    using (SolidBrush brush = new SolidBrush(ForeColor)) g.DrawString(BtnTitle, Font, brush, P);
                    break;
                case EButtonStyle.Down:
                    // In the Down state the text shifts down 1 px to give a pressed look.
                    using (SolidBrush brush = new SolidBrush(ForeColor)) g.DrawString(BtnTitle, Font, brush, P.X, P.Y + 1);
                    break;
            }
        }

        /// <summary>
        ///  设置限制高度
        /// </summary>
        /// <param name="height"></param>
        public void SetLimitHeight(int height)
        {
            // The height is always remembered, but it is applied immediately only when the panel
            // is open; while collapsed, it takes effect on the next expand.
            this.LastHeight = height;
            if (StyleLayout == BtnImageLayout.Open)
            {
                this.Height = height;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
