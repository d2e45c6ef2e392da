/*
 * The result of one round. AchievementDic holds one TypeAchieveInfo per result item; the items'
 * print settings (order, label, value type, show) come from the TypeType.json data file built
 * into this library. The presenter fills the values; ToString joins the shown items that have a
 * value, highest priority first, with Config.SplitString and ends with Config.UserSignWrite.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalneTo.Model;
using Newtonsoft.Json;

namespace DalneTo.Data
{
    public class TypeAchievement
    {
        /// <summary>
        /// These keys count as left-hand in CalcUseHand. Digit keys are first reduced to their
        /// digit, and any other one-character key name counts as right-hand.
        /// </summary>
        private const string LeftKeys = "QWERTASDFGZXCVB12345";
        /// <summary>
        /// The embedded JSON text is read once per process and kept here. Each instance still
        /// deserializes it anew, so every TypeAchievement gets its own TypeType objects and values.
        /// </summary>
        private static string _typeTypeJson;

        public TypeAchievement()
        {
            if (_typeTypeJson == null)
            {
                // GetManifestResourceStream returns null when no resource has this name, and the
                // StreamReader constructor then throws.
                using (var stream = typeof(TypeAchievement).Assembly.GetManifestResourceStream("TypeType.json"))
                using (var reader = new StreamReader(stream))
                {
                    _typeTypeJson = reader.ReadToEnd();
                }
            }
            AchievementDic = new Dictionary<string, TypeAchieveInfo>();
            // Dictionary.Add throws on a repeated DetailStr. The keys looked up later ("键准", "左右",
            // "段号") must be DetailStr values in the file, or the lookup throws
            // KeyNotFoundException.
            foreach (var typeType in JsonConvert.DeserializeObject<List<TypeType>>(_typeTypeJson))
            {
                AchievementDic.Add(typeType.DetailStr, new TypeAchieveInfo
                                                           {
                                                               TypeData = typeType,
                                                               TypeInfo = typeType.DetailStr,
                                                               Priority = typeType.优先级
                                                           });
            }
        }

        /// <summary>
        /// 成绩各项
        /// </summary>
        public Dictionary<string, TypeAchieveInfo> AchievementDic { get; private set; }

        /// <summary>
        /// 不扣错字的速度
        /// </summary>
        public double Speed2 { get; set; }

        /// <summary>
        /// 键准（百分比）
        /// </summary>
        public double KickAccuracy { get; set; }

        /// <summary>
        /// 键准：每次退格连同被它删去的一键都算作无效击键
        /// </summary>
        public void CalcKeyAccurate()
        {
            var data = TypeData.Instance;
            // With no keystrokes there is nothing to divide by, so the previous accuracy stays.
            if (data.KickTimes <= 0) return;
            // Each backspace and each retype counts as two wasted keys: the erase and the key it
            // erased. Example: 200 kicks, 5 backspaces and 3 retypes give wrong = 16 and accuracy
            // (200 - 16) * 100 / 200 = 92.
            int wrong = (data.BackSpaces + data.BackTimes) * 2;
            // Max(0, …) keeps the result at 0 or above when the wasted keys outnumber the kicks.
            KickAccuracy = Math.Round(Math.Max(0, data.KickTimes - wrong) * 100.0 / data.KickTimes, 2);
            AchievementDic["键准"].TypeData.关连值 = KickAccuracy;
            TempData.Instance.JzCache = KickAccuracy;
        }

        /// <summary>
        /// 左右手击键的比例
        /// </summary>
        public void CalcUseHand(List<Keys> keys)
        {
            int left = 0, right = 0;
            foreach (var key in keys)
            {
                // Keys.D0 to D9 are named "D0" to "D9", so they become "0" to "9" to match
                // LeftKeys, while letter keys are named by their letter.
                string name = key >= Keys.D0 && key <= Keys.D9 ? ((int)(key - Keys.D0)).ToString() : key.ToString();
                // Names longer than one character, such as Space, Back or OemComma, are counted on
                // neither side.
                if (name.Length != 1) continue;
                if (LeftKeys.IndexOf(name, StringComparison.Ordinal) >= 0) left++;
                else right++;
            }
            if (left + right == 0) return;
            // Example: 30 left and 20 right give leftPer 60 and the text 左60%右40%.
            int leftPer = (int)Math.Round(left * 100.0 / (left + right));
            AchievementDic["左右"].TypeData.关连值 = "左" + leftPer + "%右" + (100 - leftPer) + "%";
        }

        /// <summary>
        /// 成绩文本
        /// </summary>
        public override string ToString()
        {
            var config = GlobalModel.Instance.Config;
            // Items that are not shown, temporarily hidden or still without a value are left out.
            // An item whose own text is empty is dropped too, so no empty field sits between
            // separators.
            var items = AchievementDic.Values
                                      .Where(o => o.TypeData.显示 && !o.TemporaryHide && o.TypeData.关连值 != null)
                                      .OrderByDescending(o => o.Priority)
                                      .Select(o => o.TypeData.ToString())
                                      .Where(o => o.Length > 0)
                                      .ToList();
            if (!string.IsNullOrWhiteSpace(config.UserSignWrite))
                items.Add(config.UserSignWrite);
            // A null separator joins the items with nothing between them.
            return string.Join(config.SplitString ?? "", items);
        }
    }
}
