/*
 * Context menu strip that, when constructed, switches to an 8-point 微软雅黑 font and sizes itself
 * automatically.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalnoBex.Controls
{
    public sealed class RightMenu : ContextMenuStrip
    {
        public RightMenu()
            : base()
        {
            Font = new Font("微软雅黑", 8);
            AutoSize = true;
        }
    }
}
