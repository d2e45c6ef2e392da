/*
 * Data of the round being typed that is not a plain counter: the per-word report, how often each
 * position was typed back over, the start speed, the speed variance, the key accuracy kept for the
 * category table, the count of characters typed as words and the last result line sent.
 * TypeData's Init clears everything but LastSend.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalneTo.Data
{
    public class TempData
    {
        static TempData()
        {
            Instance = new TempData();
        }

        public static TempData Instance { get; set; }

        public TempData()
        {
            TypeReport = new List<TypeReportData>();
            BackReport = new Dictionary<int, int>();
        }

        /// <summary>
        /// 每次上屏的记录
        /// </summary>
        public List<TypeReportData> TypeReport { get; set; }

        /// <summary>
        /// 回改记录：文段中的位置，回改的次数
        /// </summary>
        public Dictionary<int, int> BackReport { get; set; }

        /// <summary>
        /// 起步速度、击键、码长（前五次上屏）
        /// </summary>
        public double StartSpeed { get; set; }

        public double StartJj { get; set; }

        public double StartMc { get; set; }

        /// <summary>
        /// 波动
        /// </summary>
        public double Variance { get; set; }

        /// <summary>
        /// 键准
        /// </summary>
        public double JzCache { get; set; }

        /// <summary>
        /// 打词：以词组上屏的字数
        /// </summary>
        public int LastTypeWords { get; set; }

        /// <summary>
        /// 上一次发送的成绩
        /// </summary>
        public string LastSend { get; set; }

        /// <summary>
        /// 波动：每字用时（秒）的方差，越小越平稳
        /// </summary>
        public double CalcVariance()
        {
            var perWord = TypeReport.Where(o => o.Word.Length > 0)
                                    .Select(o => o.UseTime.TotalSeconds / o.Word.Length).ToList();
            if (perWord.Count == 0)
                return 0;
            double avg = perWord.Average();
            return Math.Round(perWord.Sum(o => (o - avg) * (o - avg)) / perWord.Count, 4);
        }

        public void Init()
        {
            TypeReport.Clear();
            BackReport.Clear();
            StartSpeed = StartJj = StartMc = 0;
            Variance = 0;
            JzCache = 0;
            LastTypeWords = 0;
        }
    }
}
