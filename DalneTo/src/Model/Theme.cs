/*
 * Colours the typing controls read, saved as JSON through ConfigModel (ConfigType.Theme).
 */
using System.Drawing;

namespace DalneTo.Model
{
    /// <summary>
    /// 主题颜色
    /// </summary>
    public class Theme
    {
        public Theme()
        {
            DBgColor = Color.FromArgb(190, 190, 190);
            DForeColor = Color.Black;
            ProgressBack = Color.FromArgb(126, 135, 149);
        }

        /// <summary>
        /// 已打文字的背景色
        /// </summary>
        public Color DBgColor { get; set; }

        /// <summary>
        /// 已打文字的前景色
        /// </summary>
        public Color DForeColor { get; set; }

        /// <summary>
        /// 进度条颜色
        /// </summary>
        public Color ProgressBack { get; set; }
    }
}
