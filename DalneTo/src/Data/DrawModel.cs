/*
 * Shared drawing values for the custom-drawn controls: one fixed base colour, and helpers that
 * each return a new pen or solid brush in a given colour.
 */
using System.Drawing;

namespace DalneTo.Data
{
    /// <summary>
    /// 自绘控件共用的颜色、画笔和画刷
    /// </summary>
    public static class DrawModel
    {
        public static readonly Color BaseColor = Color.FromArgb(56, 56, 67);

        public static Pen BorderPen(Color color)
        {
            // Pen is disposable, and each call makes a new one that the caller owns.
            return new Pen(color);
        }

        public static SolidBrush TextBrushes(Color color)
        {
            return new SolidBrush(color);
        }
    }
}
