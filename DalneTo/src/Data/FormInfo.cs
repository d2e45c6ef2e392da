/*
 * Holds the window title, version numbers and other start-up values as mutable static fields, so
 * any assignment to them is seen by every later reader, including FormTitleAndVersion.
 */
using System;
using System.Windows.Forms;
using System.IO.Compression;

namespace DalneTo.Data
{
    /// <summary>
    /// 这个类方便对界面的初始化
    /// </summary>
    public class FormInfo
    {
        public static string FormTitleAndVersion
        {
            // Builds the text on each read with a "v" between title and version, so a title "A"
            // with version "0.14" gives "Av0.14".
            get { return string.Format("{0}v{1}", FormTitle, FormVersion); }
        }

        public static string FormTitle = "极致随心";

        public static string FormVersion = "0.14";

        public static int ProductNum = 1;

        /// <summary>
        /// 代表第几次升级了
        /// </summary>
        public static int VersionCode = 17;

        /// <summary>
        /// 代表在发布之前的更新了几次
        /// </summary>
        public static string LittleVersion = "y16";

        public static string ShortcutsName = "添雨跟打器";

        public static DateTime UpdateTime = new DateTime(2016, 7, 13);

        public static string MachineKey = "";
    }
}
