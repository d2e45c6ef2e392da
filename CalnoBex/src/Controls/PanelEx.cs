/*
 * Provides a double-buffered panel whose Show method makes one child visible and hides all the
 * others.
 */
using System.Windows.Forms;

namespace CalnoBex.Controls
{
    public class PanelEx : Panel
    {
        public PanelEx()
        {
            this.SetStyle(ControlStyles.UserPaint |
                               ControlStyles.AllPaintingInWmPaint |
                               ControlStyles.DoubleBuffer |
                               ControlStyles.OptimizedDoubleBuffer, true);
        }

        public void Show(Control control)
        {
            // A control that is not a child hides every child, and an empty panel is left as it
            // is.
            if (this.Controls.Count == 0)
            {
                return;
            }
            foreach (object item in this.Controls)
            {
                Control c = item as Control;
                if (c != null)
                {
                    c.Visible = control == c;
                }
            }
        }
    }
}
