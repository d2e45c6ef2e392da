using System.Drawing;

namespace CalnoBex.Controls
{
    /// <summary>
    /// 在宿主控件上自绘的按钮，按添加顺序连成一串
    /// </summary>
    public interface IDrawControl
    {
        Rectangle Rect { get; set; }

        IDrawControl NextConrol { get; set; }

        void SetNextControl(int left, int space);

        void Draw(Graphics g);
    }
}
