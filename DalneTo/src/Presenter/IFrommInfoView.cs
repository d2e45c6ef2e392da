/*
 * View contract that takes a key colour, a background bitmap and a location.
 */
using System.Drawing;


namespace DalneTo.Presenter
{
    public interface IFrommInfoView
    {
        void SetTranKey(Color color);

        void SetBackground(Bitmap bitmap);

        void SetLocation(Point point);
    }
}
