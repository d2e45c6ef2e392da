/*
 * Holds only a title string, which is null until set.
 */
namespace DalneTo.View
{
    /// <summary>
    /// 窗体的基本信息，由ISetFormInfo设置到窗体上
    /// </summary>
    public class FormBaseInfo
    {
        public string Title { get; set; }
    }
}
