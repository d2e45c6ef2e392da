/*
 * Caches the entries of the configured default dictionary and finds, in a given text, the words
 * the dictionary holds together with their codes. The constructor fills the cache through LoadAll
 * and reloads whenever the default dictionary id changes. LoadAll refills WordCached on a new
 * thread under the static SyncRoot lock and raises LoadCompleted. SetText stores the text and,
 * when code tips are on, calls the base class's Asyn. Do, the override of the base work method,
 * reuses a History entry for the text's hash or runs Calculation, which scans for 4-, then 3-,
 * then 2-character words, and then raises CalcCompleted. SearchText resolves a single word from
 * the cache, the latest history entry, or the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DalneTo.Entity;
using DalneTo.Model;
using System.Data;
using DalneTo.DAL;
using System.Drawing;
using DalneTo.BLL;
using DalneTo.Base;
using DalneTo.Interface;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading;

namespace DalneTo.Model.DicManage
{
    /// <summary>
    /// 词典管理类
    /// </summary>
    public class DicManage : TyExcute<bool>
    {
        /// <summary>
        /// Public static lock shared by every instance: LoadAll holds it while clearing and
        /// refilling WordCached and History, and Do holds it while reading History or calculating,
        /// so a lookup never runs over a half-built cache.
        /// </summary>
        public static readonly Object SyncRoot = new Object();

        /// <summary>
        /// 日志模型
        /// </summary>
        LogModel logModel;

        /// <summary>
        /// 词典DAL
        /// </summary>
        public DAL.tblDic DALDic { get; private set; }

        /// <summary>
        /// 词典列表
        /// </summary>
        public BLL._Dic_List DicList { get; private set; }


        /// <summary>
        /// 文本
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 文本缓存
        /// </summary>
        private Hashtable WordCached { get; set; }


        /// <summary>
        /// 历史记录
        /// </summary>
        public Dictionary<string, List<WordClass>> History { get; set; }

        /// <summary>
        /// 词典加载状态
        /// </summary>
        public CommonState LoadState { get; set; }

        /// <summary>
        /// 颜色列表
        /// </summary>
        public List<Color> Colors { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DicManage()
        {
            DALDic = new DAL.tblDic();
            DicList = MainInitModel.Instance.SqliteModel.DicList;
            // Four border colors, which GetColor hands out for entry orders 1 to 4; any higher
            // order gets the last one.
            Colors = new List<Color>() { Color.FromArgb(0, 143, 182),
                                    Color.FromArgb(58, 155, 55),
                                    Color.FromArgb(163, 54, 43),
                                    Color.FromArgb(0, 76, 102)};
            logModel = LogModel.Instance;
            History = new Dictionary<string, List<WordClass>>();
            WordCached = new Hashtable();

            // LoadAll works on its own thread, so the constructor returns before the cache is
            // filled; LoadState and LoadCompleted report when it is ready, and the handler
            // attached below reloads on each change of the default dictionary id.
            LoadAll();

            //事件
            GlobalModel.Instance.Config.ChangeDefaultDicId += Config_ChangeDefaultDicId;
        }

        /// <summary>
        /// 修改默认辞典
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Config_ChangeDefaultDicId(object sender, TyEventArgs<string> e)
        {
            // A new default dictionary makes the cached words and history stale, so everything is
            // loaded again.
            LoadAll();
        }

        /// <summary>
        /// 得到当前字典
        /// </summary>
        /// <returns></returns>
        _Dic_List GetCurrent()
        {
            // A DefaultDicId that fails to parse leaves id at 0, and 0 is what is passed to
            // GetModel.
            int id = 0;
            int.TryParse(GlobalModel.Instance.Config.DefaultDicId, out id);
            return DicList.GetModel(id);
        }

        /// <summary>
        /// 从缓存表添加数据到缓存
        /// </summary>
        /// <param name="word"></param>
        private void PutToCached(WordClass word)
        {
            // Keys are the word text, and each key holds a list of every cached entry for that
            // word, one per code row.
            if (!this.WordCached.ContainsKey(word.Word))
            {
                WordCached.Add(word.Word, new List<WordClass>() { word });
            }
            else
            {
                // The as-cast skips a value that is not a list instead of throwing.
                var value = WordCached[word.Word] as List<WordClass>;
                if (value != null)
                {
                    value.Add(word);
                }
            }
        }

        /// <summary>
        /// 从缓存里面得到数据
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        private WordClass GetFromCached(String word)
        {
            if (WordCached.ContainsKey(word))
            {
                var value = WordCached[word] as List<WordClass>;
                if (value != null)
                {
                    // Every entry in one list has the same Word, so the length ordering keeps them
                    // level and the highest Index wins; for example, entries with orders 1 and 3
                    // give the one with 3. A new object is returned, so FindWord's writes to
                    // Start, Length and Word never change the cached entry.
                    var temp = value.OrderBy(o => o.Word.Length).ThenByDescending(o => o.Index).First();
                    return new WordClass{Code = temp.Code,Index = temp.Index,Length = temp.Length,BorderColor = GetColor(temp.Index)};
                }
            }
            return null;
        }

        /// <summary>
        /// 得到索引颜色的对应值
        /// </summary>
        /// <param name="index"></param>
        private Color GetColor(int index)
        {
            // Clamps the position into the list's range: index 1 gives Colors[0] and 4 gives
            // Colors[3], index 0 or below falls back to Colors[0], and anything above 4, such as
            // 7, takes the last color.
            int rindex = index - 1;
            int count = Colors.Count;
            rindex = rindex < 0 ? 0 : ((rindex >= count) ? count - 1 : rindex);

            if (index <= 4)
            {
                return Colors[rindex];
            }
            else
            {
                return Colors[count - 1];
            }
        }

        /// <summary>
        /// 设置文本
        /// </summary>
        /// <param name="text"></param>
        public void SetText(String text)
        {
            // The text is stored even when code tips are off, so a later Do always works on the
            // most recent text.
            this.Text = text;

            //如果不启用码词提示,直接返回
            if (!GlobalModel.Instance.Config.CodeTips)
            {
                return;
            }

            //查找
            if (!String.IsNullOrWhiteSpace(text))
            {
                // Empty or whitespace-only text starts no lookup at all.
                Asyn();
            }
        }

        /// <summary>
        /// 加载全部
        /// </summary>
        public void LoadAll()
        {
            // Each call makes its own thread; the SyncRoot lock makes overlapping reloads run one
            // after the other.
            var thread = new Thread(() =>
            {
                lock (SyncRoot)
                {
                    try
                    {

                        bool flag = false;
                        var info = GetCurrent();
                        // With no current dictionary the thread returns without changing LoadState
                        // or raising LoadCompleted.
                        if (info == null)
                        {
                            return;
                        }

                        this.LoadState = CommonState.Doing;
                        var dbName = info.dbName;
                        DateTime dtStart = DateTime.Now;
                        // Only words of two or more characters with no<=3 are cached, which
                        // matches the shortest length, 2, that Calculation looks for.
                        var ds = DALDic.GetList("length(word)>=2 And no<=3", dbName);
                        // When the query yields no rows, the old cache and history are kept and
                        // LoadCompleted reports false.
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            // History is cleared too, because its results were built from the
                            // previous dictionary.
                            WordCached.Clear();
                            History.Clear();

                            foreach (DataRow row in ds.Tables[0].Rows)
                            {
                                // The (int) cast needs the no column to come back as Int32; any
                                // other type throws into the catch, which sets LoadState to Error.
                                WordClass temp = new WordClass()
                                {
                                    Code = row["code"].ToString(),
                                    Index = (int)row["no"],
                                    Word = row["word"].ToString()
                                };

                                PutToCached(temp);
                            }
                            flag = true;
                            logModel.WriteLog(LogType.Info, null, "缓存用时：" + (DateTime.Now - dtStart).TotalSeconds);
                        }

                        this.LoadState = CommonState.Completed;
                        OnLoadCompleted(new TyEventArgs<bool>(flag));
                    }
                    catch (Exception ex)
                    {
                        logModel.WriteLog(LogType.Error, ex);
                        this.LoadState = CommonState.Error;
                        OnLoadCompleted(new TyEventArgs<bool>(false, ex));
                    }
                }
            });

            thread.Start();
        }

        /// <summary>
        /// 实际执行查找
        /// </summary>
        protected override void Do()
        {
            // Empty text returns without changing CommonState or raising CalcCompleted.
            if (String.IsNullOrWhiteSpace(Text))
            {
                return;
            }

            // History is keyed by the text's hash, so the same text asked for again reuses the
            // stored result instead of scanning once more.
            var hashCode = ToolModel.Instance.GetArticleHash(Text);
            List<WordClass> result = null;

            //先查找历史记录，看看是否需要计算
            lock (SyncRoot)
            {
                if (History.ContainsKey(hashCode))
                {
                    result = History[hashCode];
                }
                else
                {
                    // Calculation runs inside the lock, and so does its own write to History
                    // through AddHistory.
                    result = Calculation(Text);
                }
            }


            // CalcCompleted is raised after the lock is released; its list can be null when there
            // is no current dictionary or the calculation failed.
            CommonState = CommonState.Completed;
            OnCalcCompleted(new TyEventArgs<List<WordClass>>(result));
        }

        /// <summary>
        /// 开始计算关联码词
        /// 4 -》3 -》2
        /// </summary>
        protected List<WordClass> Calculation(String text)
        {
            // Returns null when there is no current dictionary or an exception occurs, and an
            // empty list when nothing matched. A null result from a missing dictionary is still
            // stored through AddHistory, so that text keeps returning null from History until the
            // next reload.
            List<WordClass> result = null;
            try
            {

                //开始计时
                var dtStart = DateTime.Now;

                var info = GetCurrent();
                if (info != null)
                {
                    result = new List<WordClass>();
                    // Each UTF-16 character outside the ideograph range 一 to 龥 becomes '#', one
                    // for one, so the length stays the same and positions still line up with the
                    // original; for example "我们, 好" becomes "我们##好".
                    Regex regex = new Regex("[^一-龥]");
                    var tempText = regex.Replace(text, "#");

                    // Longest words first: each pass returns the text with its matches masked to
                    // '#', so a 4-character word at positions 0-3 reaches the 3-character pass as
                    // "####" and no shorter word can be found inside it.
                    var text1 = FindWord(tempText, 4, info.dbName, ref result);
                    var text2 = FindWord(text1, 3, info.dbName, ref result);
                    FindWord(text2, 2, info.dbName, ref result);
                }
                // The elapsed time is logged only in debug mode.
                if (GlobalModel.Instance.Config.DebugMode)
                {
                    logModel.WriteLog(LogType.Info, null, "查找词库用时：" + (DateTime.Now - dtStart).TotalSeconds);
                }

                //添加历史记录
                AddHistory(text, result);
            }
            catch (Exception ex)
            {

                logModel.WriteLog(LogType.Error, ex);
            }
            return result;
        }

        /// <summary>
        /// 添加计算历史
        /// </summary>
        /// <param name="text"></param>
        /// <param name="result"></param>
        private void AddHistory(string text, List<WordClass> result)
        {
            //添加历史记录
            var hashCode = ToolModel.Instance.GetArticleHash(text);
            // A text already in History keeps its first stored result.
            if (!History.ContainsKey(hashCode))
            {
                // Once more than 10 entries are held, the first key in the dictionary's
                // enumeration order is removed before the new one is added, so History holds at
                // most 11 entries.
                if (History.Count > 10)
                {
                    //移除第一项
                    History.Remove(History.First(o => o.Key.Length > 0).Key);
                }
                History.Add(hashCode, result);
            }
        }

        /// <summary>
        /// 根据指定词义查词
        /// </summary>
        /// <param name="text">待匹配的文本</param>
        /// <param name="wordlength">每次递归的词长度</param>
        protected string FindWord(string text, int wordlength, string dbName, ref List<WordClass> wordClasses)
        {
            // Windows are read from the unmodified text while matches are masked in tempChars; the
            // skip below stops windows from overlapping within one pass.
            int length = text.Length;
            char[] tempChars = text.ToCharArray();
            Regex reg = new Regex("^[一-龥]+$");
            for (int i = 0; i < length; i++)
            {
                if (text[i] != '#')
                {
                    // A window that would run past the end of the text is skipped.
                    if (i + wordlength > length)
                    {
                        continue;
                    }

                    var word = text.Substring(i, wordlength);
                    // Rejects windows that contain '#', whether it comes from a non-ideograph
                    // character or from a word masked in an earlier, longer pass.
                    if (!reg.IsMatch(word))
                    {
                        continue;
                    }

                    var current = GetFromCached(word);
                    var isHave = false;
                    if(current != null)
                    {
                        isHave = true;
                        // Start is an offset into the masked text, and because masking keeps the
                        // length it is also the offset into the original text.
                        current.Start = i;
                        current.Length = wordlength;
                        current.Word = word;
                        wordClasses.Add(current);
                    }
                    if (isHave)
                    {
                        for (int j = i; j < i + wordlength; j++)
                        {
                            //修改了原词为# 在下次递归时，将不再匹配此词
                            tempChars[j] = '#';
                        }
                        // Together with the loop's i++, this moves to the first character after
                        // the word; for example, a 3-character match at i=2 sets i to 4, and the
                        // next window starts at 5.
                        i += wordlength - 1;

                        if (i >= length)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    continue;
                }
            }
            // The masked copy is what the next, shorter pass scans.
            return new string(tempChars);
        }

        /// <summary>
        /// 整词查词
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public WordClass SearchText(String text)
        {
            // Cache hits come first; the cache holds only entries of two or more characters with
            // no<=3.
            var result = GetFromCached(text);
            if (result != null) return result;

            //尝试在历史记录中查找
            if (this.History != null && this.History.Count > 0)
            {
                //先尝试第一级
                var first = this.History.Last(o => o.Key.Length > 0);
                // The last entry in History's enumeration order is searched by exact word, and a
                // hit is returned as the same object stored in History, not a copy.
                if (first.Value != null)
                {
                    var wordClass = first.Value.Find((o) => { return o.Word.Equals(text); });
                    if (wordClass != null)
                    {
                        return wordClass;
                    }
                }

                //尝试重新查词                
                var info = GetCurrent();
                // The database is queried only when History has entries; with an empty History a
                // cache miss returns null.
                if (info == null)
                {
                    return null;
                }

                //查询
                var ds = this.DALDic.GetList("word='" + EscapeSql(text) + "' and no<=3 limit 0,1", info.dbName);
                // In the query, "limit 0,1" asks for at most one row starting at offset 0, and the
                // word has its quotes doubled before being placed in the literal.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    //取第一个
                    return (from n in ds.Tables[0].Rows.Cast<DataRow>()
                            select new WordClass
                            {
                                // Only Code, Index and Word are filled here, so Start, Length and
                                // BorderColor keep their defaults, unlike cache hits, which also
                                // get a BorderColor.
                                Code = n["code"].ToString(),
                                Index = (int)n["no"],
                                Word = text
                            }).FirstOrDefault();
                }
            }
            return null;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the word stays inside its quoted SQL literal; null is
            // returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        #region 事件

        /// <summary>
        /// 计算完成事件
        /// </summary>
        public event EventHandler<TyEventArgs<List<WordClass>>> CalcCompleted;

        /// <summary>
        /// The handler is copied to a local variable first, so a subscriber removed between the
        /// null check and the call cannot cause a null invocation; the event fires on whichever
        /// thread ran Do.
        /// </summary>
        protected virtual void OnCalcCompleted(TyEventArgs<List<WordClass>> e)
        {
            var handler = CalcCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// 词典加载完成事件
        /// </summary>
        public event EventHandler<TyEventArgs<bool>> LoadCompleted;

        /// <summary>
        /// The same local-copy pattern; LoadCompleted is raised on LoadAll's worker thread while
        /// SyncRoot is still held.
        /// </summary>
        protected virtual void OnLoadCompleted(TyEventArgs<bool> e)
        {
            var temp = LoadCompleted;
            if (temp != null)
            {
                temp(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// One match, or one cached entry: Start and Length are character offsets into the scanned
    /// text, and Index is the entry's no value, which GetColor turns into BorderColor.
    /// </summary>
    [Serializable]
    /// <summary>
    /// 匹配码词类
    /// </summary>
    public class WordClass 
    {
        /// <summary>
        /// 起始位置
        /// </summary>
        public int Start { get; set; }

        /// <summary>
        /// 匹配的文本长度
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// 匹配码
        /// </summary>
        public String Code { get; set; }

        /// <summary>
        /// 匹配码显示的顺序
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 匹配到的文本
        /// </summary>
        public String Word { get; set; }

        /// <summary>
        /// 边框颜色
        /// </summary>
        public Color BorderColor { get; set; }
    }
}
