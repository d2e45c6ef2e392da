/*
 * Steps through an article segment by segment for sending and keeps a JSON-backed record of sent
 * segments. SendArticleHisotry loads ArticleHistory records from the working folder when
 * constructed, merges entries by hash, and writes them back on Dispose. TyArticleModelBase holds
 * the config, the article and the current segment; Next and Pre delegate to FillArticle and then
 * raise ArticleSendCommand with the resulting entity. The two subclasses cut segments from a
 * cached text, ArticleAll, and store each produced segment in History by segment number, so Pre
 * and a repeated Next replay stored segments instead of cutting new ones. SetConfig and SetArticle
 * must run before Next or Pre produce anything.
 */
using System;
using System.Collections.Generic;
using DalneTo.Entity;
using DalneTo.Interface;

namespace DalneTo.Model.SendArticleBusiness
{
    /// <summary>
    /// Keeps the send history in memory between construction and Dispose; nothing is written to
    /// disk until Dispose runs.
    /// </summary>
    public class SendArticleHisotry:IDisposable
    {
        protected List<ArticleHistory> SendHistory { get; set; }
        public string ConfigPath { get;private set; }

        public SendArticleHisotry()
        {
            ConfigPath = GlobalModel.Instance.WorkingPath + "\\Config\\SendHistory";
            // When LoadJson returns null, an empty list is used, so the list starts out non-null.
            SendHistory = CommonHelper.LoadJson<List<ArticleHistory>>(ConfigPath) ?? new List<ArticleHistory>();

        }

        /// <summary>
        /// Returns the first record whose HashCode equals the given hash, or null when none
        /// matches.
        /// </summary>
        public ArticleHistory GetEntityByHash(string hash)
        {
            if(SendHistory == null)
                return null;
            return SendHistory.Find(o => o.HashCode.Equals(hash));
        }

        /// <summary>
        /// Merges by hash: a new hash is stamped with the current time and appended, while an
        /// existing one has only its segment number, sent counts and title overwritten and keeps
        /// its CreateTime and other fields. A null entity is ignored.
        /// </summary>
        public void Insert(ArticleHistory entity)
        {
            if (entity == null)
                return;
            var et = SendHistory.Find(o => o.HashCode.Equals(entity.HashCode));
            if (et == null)
            {
                entity.CreateTime=DateTime.Now;
                SendHistory.Add(entity);
            }
            else
            {
                et.DuanHao= entity.DuanHao;
                et.HasSendCount = entity.HasSendCount;
                et.HasSendDuan= entity.HasSendDuan;
                et.Title = entity.Title;           
            }
        }

        /// <summary>
        /// Saves the whole list to ConfigPath; a failed save is logged instead of propagating out
        /// of Dispose.
        /// </summary>
        public void Dispose()
        {
            try
            {
                CommonHelper.SaveJson(ConfigPath,SendHistory);
            }
            catch (Exception ex)
            {
                LogModel.Instance.WriteLog(LogType.Error, ex);
            }
        }
    }
    public class ArticleHistory
    {
        public DateTime CreateTime { get; set; }
        public string Title { get; set; }
        public int CurrentIndex { get; set; }
        public int SelectionStart { get; set; }
        public string HashCode { get; set; }
        public int DuanHao { get; set; }
        public int HasSendDuan { get; set; }
        public int HasSendCount { get; set; }
        public bool IsSendGroup { get; set; }
        public bool FindNextBD { get; set; }
        
    }
    /// <summary>
    /// SetConfig and SetArticle must run first: Next and Pre return early without a config or
    /// article, and FillArticle reads the CurrentEntity that SetConfig creates.
    /// </summary>
    public abstract class TyArticleModelBase : ITyArticleModel<IArticleConfig>, IDisposable
    {
        /// <summary>
        /// Segments already produced, keyed by segment number (DuanHao); each value is a separate
        /// copy made when the segment was first cut.
        /// </summary>
        protected Dictionary<int, IArticleEntity> History { get; set; }

        public SendArticleHisotry ArticleSendHistory { get; private set; }


        protected TyArticleModelBase()
        {
            History = new Dictionary<int, IArticleEntity>();
            ArticleSendHistory = GlobalModel.Instance.SendArticleHisotry;
        }

        public void Next()
        {
            // The state is set to Doing before the guard, so an early return still leaves it at
            // Doing.
            ArticleSendEnum = ArticleSendEnum.Doing;
            if (CurrentConfig == null || Article == null)
                return;
            FillArticle(1);
            // The event fires even when FillArticle left CurrentEntity unchanged, such as past the
            // end of the text, so handlers can receive the same segment twice.
            if (ArticleSendCommand != null)
                OnArticleSendCommand(new ArticleSendEventArgs { State = ArticleSendEnum, CommandArgs = CurrentEntity });
           
        }

        /// <summary>
        /// Does nothing here; subclasses move CurrentEntity forward for flag 1 (Next) and back for
        /// flag 0 (Pre).
        /// </summary>
        protected virtual void FillArticle(int flag)
        {
        }

        public void Pre()
        {
            ArticleSendEnum = ArticleSendEnum.Doing;
            if (CurrentConfig == null || Article == null)
                return;
            FillArticle(0);
            if (ArticleSendCommand != null)
                OnArticleSendCommand(new ArticleSendEventArgs { State = ArticleSendEnum, CommandArgs = CurrentEntity });
        }

        public virtual string Current()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Segment last produced and passed to ArticleSendCommand; null until SetConfig creates it.
        /// </summary>
        public IArticleEntity CurrentEntity { get; set; }

        public IArticleConfig CurrentConfig { get; set; }
        public IArticle Article { get; set; }

        public void SetConfig(IArticleConfig articleConfig)
        {
            CurrentConfig = articleConfig;
            // Only the first call creates the entity, with DuanHao one below the start segment so
            // the first Next lands on it. Example: StartDuanhao 3 gives DuanHao 2 and a first
            // segment key of 3; a null StartDuanhao gives 0 and key 1.
            if (CurrentEntity == null)
                CurrentEntity = new ArticleEntity { DuanHao = (CurrentConfig.StartDuanhao ?? 1) - 1, Title = articleConfig.Title };
        }

        public void SetArticle(IArticle article)
        {
            Article = article;
        }

        public ArticleSendEnum ArticleSendEnum { get; set; }

        public event EventHandler<ArticleSendEventArgs> ArticleSendCommand;

        /// <summary>
        /// Copies the delegate to a local first so a handler removed between the null check and the
        /// call does not cause a null invocation.
        /// </summary>
        protected virtual void OnArticleSendCommand(ArticleSendEventArgs e)
        {
            var handler = ArticleSendCommand;
            if (handler != null)
                handler(this, e);
        }

        protected virtual string GetText()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Drops all subscribers and the stored segments, after which Pre has nothing to go back
        /// to.
        /// </summary>
        public virtual void Dispose()
        {
            ArticleSendCommand = null;
            if (History != null)
                History.Clear();
        }
    }
    /// <summary>
    /// Cuts the text into consecutive chunks of a fixed PerCount length.
    /// </summary>
    public class TyMultiArticleModel:TyArticleModelBase
    {

        private string ArticleAll { get; set; }
        protected override void FillArticle(int flag)
        {
            switch (flag)
            {
                case 1:
                    var text = GetText();
                    // The next segment number; HasSendCount also serves as the read offset into
                    // ArticleAll.
                    var key = CurrentEntity.DuanHao + 1;
                    // A new segment is cut only when this number has not been produced yet and
                    // text remains; when GetText returns blank at the end, CurrentEntity stays as
                    // it is.
                    if (!History.ContainsKey(key) && !string.IsNullOrWhiteSpace(text))
                    {
                        // A fresh entity is built instead of changing the current one, because the
                        // current one may be the object stored in History.
                        CurrentEntity = new ArticleEntity { HasSendCount = CurrentEntity.HasSendCount, HasSendDuan = CurrentEntity.HasSendDuan, Text = CurrentEntity.Text, Title = CurrentEntity.Title };
                        CurrentEntity.DuanHao = key;
                        CurrentEntity.CurrentText = text;
                        CurrentEntity.HasSendCount += CurrentEntity.CurrentText.Length;
                        CurrentEntity.HasSendDuan++;
                        CurrentEntity.HashCode = ToolModel.Instance.GetArticleHash(CurrentEntity.CurrentText);
                        
                        // History gets its own copy, so later changes to CurrentEntity do not
                        // alter the stored segment.
                        History.Add(CurrentEntity.DuanHao, new ArticleEntity
                        {
                            DuanHao = key,
                            CurrentText = CurrentEntity.CurrentText,
                            HasSendCount = CurrentEntity.HasSendCount,
                            HasSendDuan = CurrentEntity.HasSendDuan,
                            HashCode = CurrentEntity.HashCode,
                            Text = CurrentEntity.Text,
                            Title = (CurrentEntity.Title)
                        });


                    }
                    else if (History.ContainsKey(key))
                    {
                        // Going forward after Pre replays the stored segment instead of cutting a
                        // new one.
                        CurrentEntity = History[key];
                    }
                    break;
                case 0:
                    var key1 = CurrentEntity.DuanHao - 1;
                    // Moves back only to a stored segment above zero; at the first produced
                    // segment, Pre leaves CurrentEntity unchanged.
                    if (key1 > 0 && History.ContainsKey(key1))
                    {
                        CurrentEntity = History[key1];
                    }
                    break;
            }
        }

        protected override string GetText()
        {
            // Only the single-article config type is accepted; any other config throws.
            var config = CurrentConfig as _Type_ArticleSingle_Info;
            if (config == null)
                throw new Exception("配置文件匹配异常");
            PrepareText(config);
            var start = CurrentEntity.HasSendCount;
            // An offset equal to the text length means all of it was sent; the empty result stops
            // FillArticle from creating a segment.
            if (start == ArticleAll.Length)
            {
                return "";
            }
            var count = config.PerCount.Value;

            // Example: an ArticleAll of 25 characters with PerCount 10 yields offsets 0, 10 and 20
            // with lengths 10, 10 and 5, then an empty string.
            return GetSingleText(start, count);
        }

        private void PrepareText(_Type_ArticleSingle_Info config)
        {
            // ArticleAll is built once per instance; while it is non-blank, a later SetArticle or
            // SetConfig does not change it.
            if (string.IsNullOrWhiteSpace(ArticleAll))
            {
                if (config.ArticleStyle == 0)
                {
                    // ArticleStyle 0 takes a 1-based inclusive range clamped to the article end.
                    // Example: start 3 and end 10 on an 8-character article give offset 2 and
                    // length 8, clamped to 6.
                    var count = (config.ArticleStyleStart - 1).Value;
                    var count1 = (config.ArticleStyleEnd - config.ArticleStyleStart) + 1;
                    if (!(count1 <= Article.article.Length - count))
                        count1 = Article.article.Length - count;
                    ArticleAll = Article.article.Substring(count, count1.Value);
                }
                else
                {
                    ArticleAll = Article.article;
                }
            }
        }

        private string GetSingleText(int start, int count)
        {
            // Shortens the last chunk to the characters that remain.
            var count1 = count + start <= ArticleAll.Length ? count : ArticleAll.Length - start;

            return ArticleAll.Substring(start, count1);
        }
    }

    
    /// <summary>
    /// Cuts either sequential chunks or random character samples, with a fixed or random chunk
    /// length.
    /// </summary>
    public class TySingleArticleModel : TyArticleModelBase
    {
        private string ArticleAll { get; set; }
        protected override void FillArticle(int flag)
        {
            switch (flag)
            {
                case 1:
                    var key = CurrentEntity.DuanHao + 1;
                    var text = GetText();
                    if (!History.ContainsKey(key) && !string.IsNullOrWhiteSpace(text))
                    {
                        CurrentEntity = new ArticleEntity { HasSendCount = CurrentEntity.HasSendCount, HasSendDuan = CurrentEntity.HasSendDuan, Text = CurrentEntity.Text, Title = CurrentEntity.Title };
                        CurrentEntity.DuanHao = key;
                        CurrentEntity.CurrentText = text;
                        CurrentEntity.HasSendCount += CurrentEntity.CurrentText.Length;
                        CurrentEntity.HasSendDuan++;
                        CurrentEntity.HashCode = ToolModel.Instance.GetArticleHash(CurrentEntity.CurrentText);
                        
                        History.Add(CurrentEntity.DuanHao, new ArticleEntity
                        {
                            DuanHao = key,
                            CurrentText = CurrentEntity.CurrentText,
                            HasSendCount = CurrentEntity.HasSendCount,
                            HasSendDuan = CurrentEntity.HasSendDuan,
                            HashCode = CurrentEntity.HashCode,
                            Text = CurrentEntity.Text,
                            Title = (CurrentEntity.Title)
                        });
                    }
                    else if (History.ContainsKey(key))
                    {
                        CurrentEntity = History[key];
                    }
                    break;
                case 0:
                    var key1 = CurrentEntity.DuanHao - 1;
                    if (key1 > 0 && History.ContainsKey(key1))
                    {
                        CurrentEntity = History[key1];
                    }
                    break;
            }
        }

        protected override string GetText()
        {
            var config = CurrentConfig as _Type_ArticleSingle_Info;
            if (config == null)
                throw new Exception("配置文件匹配异常");
            // No end check here; in sequential mode, Substring at the end offset returns an empty
            // string, which stops the sequence.
            var start = CurrentEntity.HasSendCount;
            // GetSingleTextCount also fills ArticleAll, so it must run before GetSingleText.
            var count = GetSingleTextCount(config);
            return GetSingleText(start, count, config.TypeStyle);
        }

        private string GetSingleText(int start, int count, int? typeStyle)
        {
            var result = string.Empty;
            // TypeStyle 0 samples random characters and ignores the offset, 1 takes a sequential
            // chunk, and any other value returns empty, so Next produces no new segment.
            switch (typeStyle.Value)
            {
                case 0:
                    result = GetRandomText(count, ArticleAll.Length);
                    break;
                case 1:
                    var count1 = count + start <= ArticleAll.Length ? count : ArticleAll.Length - start;

                    result = ArticleAll.Substring(start, count1);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Picks count positions in [0, length) and joins those characters in draw order. Each
        /// position gets up to eleven draws checked against earlier picks, and the next draw is
        /// accepted regardless, so repeats can occur, for example whenever count exceeds length.
        /// </summary>
        private string GetRandomText(int count, int length)
        {
            var ranArray = new List<int>();
            for (var j = 0; j < count; j++)
            {
                var flag = 0;
                // Adding j to the tick seed gives each position a different seed even when the
                // clock has not advanced.
                var rand = new Random((int)DateTime.Now.Ticks + j);
                while (true)
                {
                    var getRandom = rand.Next(0, length);
                    if (flag > 10)
                    {
                        ranArray.Add(getRandom);
                        break;
                    }
                    if (!ranArray.Exists(o => o.Equals(getRandom)))
                    {
                        ranArray.Add(getRandom);
                        break;
                    }
                    flag++;
                }
            }

            var sb = new System.Text.StringBuilder();
            foreach (var t in ranArray)
            {
                sb.Append(ArticleAll[t]);
            }

            return sb.ToString();
        }

        private int GetSingleTextCount(_Type_ArticleSingle_Info config)
        {
            PrepareText(config);

            // PerCountStyle 0 uses the fixed PerCount; any other value draws a random length.
            if (config.PerCountStyle == 0)
            {
                return config.PerCount.Value;
            }
            var ran = new Random((int)(DateTime.Now.Ticks));
            var start = config.PerCountStart.Value;
            var end = config.PerCountEnd.Value;

            // Random.Next excludes the upper bound: PerCountStart 5 and PerCountEnd 10 give 5 to
            // 9, and equal bounds return the start.
            return ran.Next(start, end);
        }

        /// <summary>
        /// Same slicing as the multi model: built once while non-blank, limited to the
        /// ArticleStyleStart..ArticleStyleEnd range when ArticleStyle is 0.
        /// </summary>
        private void PrepareText(_Type_ArticleSingle_Info config)
        {
            if (string.IsNullOrWhiteSpace(ArticleAll))
            {
                if (config.ArticleStyle == 0)
                {
                    var count = (config.ArticleStyleStart - 1).Value;
                    var count1 = (config.ArticleStyleEnd - config.ArticleStyleStart) + 1;
                    if (!(count1 <= Article.article.Length - count))
                        count1 = Article.article.Length - count;
                    ArticleAll = Article.article.Substring(count, count1.Value);
                }
                else
                {
                    ArticleAll = Article.article;
                }
            }
        }

        /// <summary>
        /// Also clears the cached text, so a reused instance rebuilds it from the current article
        /// and config.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            ArticleAll = null;
        }
    }
}
