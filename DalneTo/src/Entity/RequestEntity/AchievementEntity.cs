/*
 * Request carrying one round's match result. ToDic turns each public property except one named
 * Code into a string map, passing every value through the caller's encoding function.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace DalneTo.Entity.RequestEntity
{
    /// <summary>
    /// 上传比赛成绩请求
    /// </summary>
    public class AchievementEntity : ServiceBaseEntity
    {
        public string Qid { get; set; }

        public string Mid { get; set; }

        /// <summary>
        /// 赛文Hash
        /// </summary>
        public string Hash { get; set; }

        public double Speed { get; set; }

        public double KickSpeed { get; set; }

        public double AvgKickTimes { get; set; }

        public double KickAccuracy { get; set; }

        public int KickNumber { get; set; }

        public int RePlay { get; set; }

        public int RePlayCount { get; set; }

        public string InputMethod { get; set; }

        public int ErrorCount { get; set; }

        public int ModifyCount { get; set; }

        public int WordCount { get; set; }

        public int EnterCount { get; set; }

        public int Backspace { get; set; }

        public string StartFrom { get; set; }

        public double UseTimes { get; set; }

        public string CharActeristic { get; set; }

        public double Variance { get; set; }

        public string CheckSum { get; set; }

        public Dictionary<string, string> ToDic(Func<string, string> encry)
        {
            var dic = new Dictionary<string, string>();
            // JObject.FromObject uses Json.NET's default naming, so the keys are the C# property
            // names, including any inherited ones.
            foreach (JProperty p in JObject.FromObject(this).Properties())
            {
                if (p.Name != "Code")
                {
                    // Values are formatted with the invariant culture, so 98.5 stays "98.5" and
                    // never takes a comma, and a null becomes "" before encoding. The cast needs
                    // every property to be a simple value, since an object-valued one would not be
                    // a JValue.
                    dic.Add(p.Name, encry(Convert.ToString(((JValue)p.Value).Value, CultureInfo.InvariantCulture) ?? ""));
                }
            }
            return dic;
        }
    }
}
