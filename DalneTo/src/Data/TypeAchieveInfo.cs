/*
 * Describes one entry of the results display: its data type, the text shown, a priority where a
 * larger number ranks higher, and a flag for hiding it temporarily.
 */
namespace DalneTo.Data
{
    /// <summary>
    /// 用来描述记录中的界面的数据
    /// </summary>
    public class TypeAchieveInfo
    {
        /// <summary>
        /// 数据的类型
        /// </summary>
        public TypeType TypeData { get; set; }
        /// <summary>
        /// 记录类型的数据
        /// </summary>
        public string TypeInfo { get; set; }

        /// <summary>
        /// 显示的优先级，数字越大越优先，但最不优先的可能会被隐藏
        /// </summary>
        public int Priority { get; set; }

        private bool _temporaryHide;

        /// <summary>
        /// 代表暂时的隐藏
        /// </summary>
        public bool TemporaryHide
        {
            get { return _temporaryHide; }
            set { _temporaryHide = value; }
        }
    }
}
