/*
 * One entry of the per-word report: the text committed in one go (a single character or a word
 * from the input method), where it starts in the text, the keys pressed for it and the time
 * taken since the entry before it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DalneTo.Data
{
    public class TypeReportData
    {
        public TypeReportData()
        {
            SourceCode = new List<Keys>();
        }

        /// <summary>
        /// 在文段中的起始位置
        /// </summary>
        public int Start { get; set; }

        /// <summary>
        /// 一次上屏的文字
        /// </summary>
        public string Word { get; set; }

        /// <summary>
        /// 击键次数
        /// </summary>
        public int Kicks { get; set; }

        /// <summary>
        /// 用时
        /// </summary>
        public TimeSpan UseTime { get; set; }

        /// <summary>
        /// 按下的键
        /// </summary>
        public List<Keys> SourceCode { get; set; }
    }
}
