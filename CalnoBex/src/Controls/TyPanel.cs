/*
 * Draws a panel with a 24-pixel gradient title strip, a one-pixel grey border and a divider line
 * under the strip. Padding keeps child controls below the strip, and a change to Title repaints
 * only the strip.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CalnoBex.Controls
{
    public class TyPanel : Panel
    {
        private readonly Font _font = new Font("微软雅黑", 10f, FontStyle.Bold);
        /// <summary>
        /// The gradient runs from y 0 to y 24, the same height as the title strip, so the strip
        /// shows the full light-to-grey range.
        /// </summary>
        private readonly LinearGradientBrush _linear = new LinearGradientBrush(new Point(0, 0), new Point(0, 24), Color.FromArgb(254, 254, 254),
                                                                               Color.FromArgb(213, 213, 213));
        private string _title = "未命名";

        public TyPanel()
        {
            // Top padding 25 is the 24-pixel strip plus the divider line; side padding 1 keeps
            // children inside the border.
            Padding = new Padding(1, 25, 1, 1);
            SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                this.Invalidate(new Rectangle(0, 0, Width, 24));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.FillRectangle(_linear, new Rectangle(0, 0, Width, 24));
            using (Pen pen = new Pen(Color.FromArgb(200, 200, 200))) e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            using (Pen pen = new Pen(Color.FromArgb(200, 200, 200))) e.Graphics.DrawLine(pen, 0, 24, Width, 24);
            // The title is centred on the strip's midline at y 12: a measured height of 20 puts
            // the text at y 2.
            var size = e.Graphics.MeasureString(Title, _font);
            var b = new SolidBrush(Color.FromArgb(90, 90, 90));
            // An empty title draws nothing.
            if (Title.Length > 0)
                e.Graphics.DrawString(Title, _font, b, 6, 12 - size.Height / 2);
            b.Dispose();
        }
    }
}
