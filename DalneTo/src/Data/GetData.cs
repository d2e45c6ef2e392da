/*
 * Holds three regular expressions for reading segmented article text: one finds whole segment
 * blocks, one finds segment numbers and one finds titles.
 */
using System.Text.RegularExpressions;
namespace DalneTo.Data
{
    /// <summary>
    /// Each instance builds its own Regex objects. FindDuanHao uses lookarounds so only the digits
    /// are matched, so "第12段" yields "12". FindAllDuan scans right to left.
    /// </summary>
    public class GetData
    {
        /// <summary>
        /// 段落匹配
        /// </summary>
        public Regex FindAllDuan = new Regex(@".+\s.+\s{1,3}-----第\d+段.*?", RegexOptions.RightToLeft);
        /// <summary>
        /// 查找段落号,第几段
        /// </summary>
        public Regex FindDuanHao = new Regex(@"(?<=第)\d+(?=段)");
        /// <summary>
        /// 查找标题，全部标题
        /// </summary>
        public Regex FindTitle = new Regex(@".+(?=\s)");


    }
}
