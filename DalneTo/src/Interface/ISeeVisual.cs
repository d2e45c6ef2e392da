/*
 * Abstraction over the typing text display. Presenters use it to colour ranges, scroll, and map
 * character indexes to lines and pixel positions without touching the control itself. Ranges are
 * given as a start index and a length, and the NotAutoScroll variant colours a range without
 * moving the view.
 */
using System.Drawing;

namespace DalneTo.Interface
{
    public interface ISeeVisual
    {
        void SetWordStyle(int start, int length);

        void SetWordStyle(int start, int length, Color bgColor, Color fColor);

        void SetWordStyleNotAutoScroll(int start, int length, Color bgColor, Color fColor);

        string GetText();

        void ScrollToCaret();

        Size GetClientSize();

        Point GetPositionFromCharIndex(int index);

        int GetSelectionStart();

        int GetLineFromCharIndex(int index);

        void ResetVisual();

        void ScrollTo(int index);

        void ShowCurrentCode(int start, int length);
    }
}
