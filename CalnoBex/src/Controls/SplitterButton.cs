/*
 * Holds one toggle drawn on a host control's splitter: its state (Value, Disabled), its look, and
 * a FlashClass whose phase changes and completion each invalidate just this button's rectangle on
 * the host. The host calls OptionSetup during its own paint. That call both places the button
 * right after the previous one and draws it according to its value, disabled state and flash
 * phase.
 */
using System.Drawing;
using DalneTo.Base;
using DalneTo.Data;

namespace CalnoBex.Controls
{
    public class SplitterButton
    {
        /// <summary>
        /// Public field so the host can read and assign it. OptionSetup rewrites it on every paint,
        /// so it stays empty until the first paint unless the host sets it.
        /// </summary>
        public Rectangle BtnRect;

        public FlashClass BtnFlashClass { get; set; }

        public bool Disabled { get; set; }

        public bool Value { get; set; }

        public Pen BorderPen { get; set; }

        public Font TextFont { get; set; }
        System.Windows.Forms.Control SplitterPanel { get; set; }

        private string _btnText = "未设置";

        public string Text { get; set; }

        public string BtnText
        {
            get { return _btnText; }
            set { _btnText = value; }
        }
        public SolidBrush BackBrush = new SolidBrush(Color.Red);
        StringFormat _sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        public SplitterButton(System.Windows.Forms.Control splitter)
        {
            SplitterPanel = splitter;
            BtnFlashClass = new FlashClass();
            BtnFlashClass.ChangeFlash += ((sender, args) =>
            {
                SplitterPanel.Invalidate(BtnRect);
            });
            BtnFlashClass.FlashCompleted += ((sender, args) =>
            {
                SplitterPanel.Invalidate(BtnRect);
            });
        }
        /// <summary>
        /// The only difference from the other constructor is the flash object, which here keeps
        /// alternating until Stop is called.
        /// </summary>
        public SplitterButton(System.Windows.Forms.Control splitter,bool b)
        {
            SplitterPanel = splitter;
            BtnFlashClass = new FlashClass(b);
            BtnFlashClass.ChangeFlash += ((sender, args) =>
            {
                SplitterPanel.Invalidate(BtnRect);
            });
            BtnFlashClass.FlashCompleted += ((sender, args) =>
            {
                SplitterPanel.Invalidate(BtnRect);
            });
        }


        public void OptionSetup(Graphics g, Rectangle lastRect)
        {
            // Same size as lastRect, shifted right by its width plus a one-pixel gap.
            BtnRect = new Rectangle(lastRect.X + lastRect.Width + 1, lastRect.Y, lastRect.Width, lastRect.Height);
            SolidBrush sb = new SolidBrush(BackBrush.Color);
            // A disabled button keeps its hue but drops to alpha 50, so the fill looks faint.
            sb.Color = Disabled ? Color.FromArgb(50, sb.Color) : sb.Color;
            // When on and IsFlash is false, the button is filled with white text, or light gray
            // text when disabled. When IsFlash is true the fill is skipped, so the button blinks
            // between filled and empty. When off, only gray text is drawn, so a flash is visible
            // only on a button whose Value is true. The border is drawn in every case.
            if (Value)
            {
                if (!BtnFlashClass.IsFlash)
                {
                    g.FillRectangle(sb, BtnRect);
                    g.DrawString(Text, TextFont, Disabled ? Brushes.LightGray : Brushes.White, BtnRect, _sf); 
                }
                else
                {
                    g.DrawString(Text, TextFont, Brushes.Gray, BtnRect, _sf);
                }
                g.DrawRectangle(BorderPen, BtnRect);
            }
            else
            {
                g.DrawString(Text, TextFont, Brushes.Gray, BtnRect, _sf);
                g.DrawRectangle(BorderPen, BtnRect);
            }
            // The brush is created on each paint and disposed here after drawing; BackBrush itself
            // is only read for its colour.
            sb.Dispose();
        }




    }
}
