namespace CalnoBex.Controls
{
    /// <summary>
    /// 可收缩面板按钮的鼠标状态
    /// </summary>
    public enum EButtonStyle
    {
        Normal, Hover, Down
    }
}
