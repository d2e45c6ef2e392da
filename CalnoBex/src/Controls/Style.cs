namespace CalnoBex.Controls
{
    /// <summary>
    /// MMButtonWin8 的鼠标状态
    /// </summary>
    public enum Style
    {
        Normal, Moving, Down
    }
}
