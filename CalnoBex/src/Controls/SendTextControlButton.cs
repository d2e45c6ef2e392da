/*
 * A button-like area painted by hand onto a host control; it is not a control itself. It keeps its
 * own rectangle, colors and text, and each property setter updates the cached brush or pen and
 * invalidates only that rectangle on the host. Draw fills the box, centres the text using a size
 * measured in advance, and outlines it. NextConrol links buttons into a chain, so SetNextControl
 * can shift every following button and CreateNext can lay out the next rectangle.
 */
using System.Windows.Forms;
using System.Drawing;

namespace CalnoBex.Controls
{
    public class SendTextControlButton : IDrawControl
    {
        public SendTextControlButton(Control control, Rectangle rect)
        {

            this.Control = control;
            this.Rect = rect;
            // Field initializers run before this body, so _textFont already exists here and the
            // default text 未命名 gets measured.
            _sizef = TextRenderer.MeasureText(this.Text, _textFont);
        }

        public int MinWidth = 60;

        public int Value { get; set; }

        public Rectangle Rect { get; set; }
        #region 按钮颜色信息

        readonly SolidBrush BackBrush = new SolidBrush(Color.Black);
        readonly SolidBrush ForeBrush = new SolidBrush(Color.White);
        Pen BorderPen = new Pen(Color.FromArgb(56, 56, 67));


        Color _backColor = Color.Black;
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                _backColor = value;
                BackBrush.Color = value;
                if (Control != null)
                {
                    Control.Invalidate(this.Rect);

                }
            }
        }

        private Color _foreColor = Color.White;
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                _foreColor = value;
                ForeBrush.Color = value;
                if (Control != null)
                {
                    Control.Invalidate(this.Rect);

                }
            }
        }


        Color _borderColor = Color.FromArgb(56, 56, 67);
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                BorderPen.Color = value;
                if (Control != null)
                {
                    Control.Invalidate(this.Rect);

                }
            }
        }

        Size _sizef;

        string _text = "未命名";

        readonly Font _textFont = new Font("微软雅黑", 9);
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                if (Control != null)
                {
                    // Remeasuring happens only while a host is attached; Draw centres with
                    // whatever _sizef currently holds.
                    _sizef = TextRenderer.MeasureText(this.Text, _textFont);

                    Control.Invalidate(this.Rect);
                }
            }
        }



        #endregion
        protected Control Control { get; set; }

        public IDrawControl NextConrol { get; set; }

        /// <summary>
        /// Moves the next button right by left pixels, then recurses with left + this button's
        /// width + space, so the shift grows along the chain. With left 5, space 2 and 60-wide
        /// buttons, the next one moves 5, the one after 67, then 129. Recursion stops at the first
        /// button without a successor.
        /// </summary>
        public void SetNextControl(int left, int space)
        {
            if (NextConrol != null)
            {
                Rectangle rect = NextConrol.Rect;
                rect.Offset(left, 0);
                NextConrol.Rect = rect;
                NextConrol.SetNextControl(left + this.Rect.Width + space, space);
            }
        }




        public void Draw(Graphics g)
        {
            g.FillRectangle(this.BackBrush, this.Rect);
            // Integer halves centre the measured text. A (0,0,60,20) rect with 40x17 text draws at
            // x = 0+1+30-20 = 11 and y = 10-8 = 2.
            g.DrawString(
                 this.Text,
                 _textFont,
                 this.ForeBrush,
                 this.Rect.X + 1 + this.Rect.Width / 2 - _sizef.Width / 2,
                 this.Rect.Y + this.Rect.Height / 2 - _sizef.Height / 2);

            // DrawRectangle draws one pixel beyond the given size, so width and height are reduced
            // by one to keep the border inside Rect.
            g.DrawRectangle(BorderPen, this.Rect.X, this.Rect.Y, this.Rect.Width - 1, this.Rect.Height - 1);
        }





        /// <summary>
        /// 是否被填充
        /// </summary>
        public bool IsFill { get; set; }
        public bool IsValue { get; set; }


        /// <summary>
        /// Same size and row, placed space pixels past the right edge: (0,0,60,20) with space 2
        /// gives (62,0,60,20).
        /// </summary>
        public Rectangle CreateNext(int space)
        {
            return new Rectangle(this.Rect.X + this.Rect.Width + space, this.Rect.Y, this.Rect.Width, this.Rect.Height);
        }

        public Rectangle CreateNext(int space, int width)
        {
            return new Rectangle(this.Rect.X + this.Rect.Width + space, this.Rect.Y, width, this.Rect.Height);
        }

    }
}
