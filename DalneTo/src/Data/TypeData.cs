/*
 * The round being typed, one shared instance. SetTypeInfo takes a new text (punctuation replaced
 * through TextReplace when Config.IsReplace is on), InitAll starts the same text again and counts
 * it as a retype, OutOrder sets the same characters in random order. Each of them clears the
 * counters, TimeModel and TempData, makes a new TypeAchievement and raises Init; a new text also
 * reads its average (TypeInfo.SearchSql) and raises GetTextInit first. TypeSourceModel fills the counters while the text is typed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTo.Base;
using DalneTo.Interface;
using DalneTo.Model;

namespace DalneTo.Data
{
    public class TypeData : IInit
    {
        static TypeData()
        {
            // The shared instance is made on first use of the type. Its constructor also builds a
            // TypeAchievement, which loads the embedded TypeType.json.
            Instance = new TypeData();
        }

        public static TypeData Instance { get; set; }

        public TypeData()
        {
            TypeInfo = new TypeInfo();
            TypeText = "";
            ErrorWords = new List<int>();
            SpeedPointModel = new Model.SpeedPointModel.SpeedPointModel();
            _typeAchievement = new TypeAchievement();
        }

        /// <summary>
        /// 当前文段的信息，整个程序只有这一个对象
        /// </summary>
        public TypeInfo TypeInfo { get; private set; }

        /// <summary>
        /// 要跟打的文字
        /// </summary>
        public string TypeText { get; set; }

        private TypeState _typeState = TypeState.WaitType;

        public TypeState TypeState
        {
            get { return _typeState; }
            set
            {
                // ChangeTypeState is raised only on a real change, so setting the same state twice
                // notifies once.
                if (_typeState == value) return;
                _typeState = value;
                var handler = ChangeTypeState;
                if (handler != null) handler(this, new TyEventArgs<TypeState>(value));
            }
        }

        public event EventHandler<TyEventArgs<TypeState>> ChangeTypeState;

        private SendState _sendState = SendState.Ready;

        public SendState SendState
        {
            get { return _sendState; }
            set
            {
                // As with TypeState, ChangeSendState fires only when the value differs.
                if (_sendState == value) return;
                _sendState = value;
                var handler = ChangeSendState;
                if (handler != null) handler(this, new TyEventArgs<SendState>(value));
            }
        }

        public event EventHandler<TyEventArgs<SendState>> ChangeSendState;

        /// <summary>
        /// 击键
        /// </summary>
        public int KickTimes { get; set; }

        /// <summary>
        /// 回改
        /// </summary>
        public int BackTimes { get; set; }

        /// <summary>
        /// 退格键
        /// </summary>
        public int BackSpaces { get; set; }

        /// <summary>
        /// 回车键
        /// </summary>
        public int Enters { get; set; }

        /// <summary>
        /// 错字在文段中的位置
        /// </summary>
        public List<int> ErrorWords { get; set; }

        private double _nowSpeed;

        public double NowSpeed
        {
            get { return _nowSpeed; }
            set
            {
                // Unlike the state properties, NowSpeedChange is raised on every set, even when
                // the value is unchanged.
                _nowSpeed = value;
                var handler = NowSpeedChange;
                if (handler != null) handler(value);
            }
        }

        public event Action<double> NowSpeedChange;

        /// <summary>
        /// 进度，0到1
        /// </summary>
        public event Action<double> ProgressChange;

        /// <summary>
        /// This is internal so typing code in this assembly can report progress, and Reset sends 0
        /// through it.
        /// </summary>
        internal void RaiseProgressChange(double progress)
        {
            var handler = ProgressChange;
            if (handler != null) handler(progress);
        }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// 从开始到结束的时间，含暂停
        /// </summary>
        public TimeSpan TotalUseTime
        {
            get { return EndTime - StartTime; }
        }

        /// <summary>
        /// 当前已打的字数，重打时计入重打字数
        /// </summary>
        internal int TypedLength { get; set; }

        public Model.SpeedPointModel.SpeedPointModel SpeedPointModel { get; private set; }

        private TypeAchievement _typeAchievement;

        /// <summary>
        /// 本轮的成绩，每轮一个对象
        /// </summary>
        public TypeAchievement GetTypeAchievement()
        {
            // The object is replaced on every Reset, so callers fetch it again after Init instead
            // of keeping an old reference.
            return _typeAchievement;
        }

        /// <summary>
        /// 载入新的文段
        /// </summary>
        public void SetTypeInfo(TypeInfoArgs args)
        {
            // A temporary TypeInfo carries the new values. GetTextInitAll copies them into the
            // single shared TypeInfo, so handlers attached to that object stay attached.
            var info = new TypeInfo
                           {
                               Id = args.Id,
                               Title = args.Title,
                               Text = args.Aritle ?? ""
                           };
            // The kind of text is found first because TextReplace is built with it.
            info.ArticleType.InitArticleType(info.Text);
            if (GlobalModel.Instance.Config.IsReplace)
            {
                info.Text = new TextReplace(info.ArticleType).ReplaceText(info.Text);
            }
            // A hash supplied with the text is kept as is. Otherwise it is computed from the text
            // as it stands after any replacement.
            info.HashCode = string.IsNullOrEmpty(args.Hash) ? ToolModel.Instance.GetArticleHash(info.Text) : args.Hash;
            GetTextInitAll(info);
        }

        #region IInit

        public event EventHandler Init;

        /// <summary>
        /// 重打当前文段
        /// </summary>
        public void InitAll()
        {
            // A retype counts only when something was typed. Example: InitAll after 120 typed
            // characters adds 1 to ReTypes and 120 to ReTypesCount.
            if (TypedLength > 0)
            {
                TypeInfo.ReTypes++;
                TypeInfo.ReTypesCount += TypedLength;
            }
            Reset();
        }

        public event EventHandler GetTextInit;

        /// <summary>
        /// 换成新的文段
        /// </summary>
        public void GetTextInitAll(TypeInfo typeInfo)
        {
            TypeInfo.Id = typeInfo.Id;
            TypeInfo.Title = typeInfo.Title;
            TypeInfo.Text = typeInfo.Text;
            TypeInfo.HashCode = typeInfo.HashCode;
            // Setting this raises ChangeArticleType on the shared model only when the kind
            // differs.
            TypeInfo.ArticleType.ArticleType = typeInfo.ArticleType.ArticleType;
            // A new text always starts in normal match mode with no retypes counted.
            TypeInfo.MatchMode = MatchMode.Normal;
            TypeInfo.ReTypes = 0;
            TypeInfo.ReTypesCount = 0;
            TypeText = typeInfo.Text;
            // SearchSql needs the HashCode set above. Its ChangePerSpeedLine fires before
            // GetTextInit, and both fire before Reset raises Init.
            TypeInfo.SearchSql();
            var handler = GetTextInit;
            if (handler != null) handler(this, EventArgs.Empty);
            Reset();
        }

        #endregion

        /// <summary>
        /// 乱序：同样的字，随机的顺序
        /// </summary>
        public void OutOrder()
        {
            var random = new Random();
            // Sorting by random keys shuffles the characters. The shuffled text gets its own hash,
            // so SearchSql reads results for this order, not for the original text's.
            var text = new string(TypeText.OrderBy(o => random.Next()).ToArray());
            var info = new TypeInfo
                           {
                               Id = TypeInfo.Id,
                               Title = TypeInfo.Title,
                               Text = text,
                               HashCode = ToolModel.Instance.GetArticleHash(text)
                           };
            // The kind is copied rather than worked out again, and no punctuation replacement runs
            // on the shuffled text.
            info.ArticleType.ArticleType = TypeInfo.ArticleType.ArticleType;
            GetTextInitAll(info);
        }

        private void Reset()
        {
            //先改状态，TimeModel清空时取消暂停不会再记一次开始时间
            TypeState = TypeState.WaitType;
            KickTimes = 0;
            BackTimes = 0;
            BackSpaces = 0;
            Enters = 0;
            TypedLength = 0;
            ErrorWords = new List<int>();
            TimeModel.Instance.Init();
            TempData.Instance.Init();
            // Each round gets a fresh result object, and the segment item is filled at once so it
            // has a value before the round ends.
            _typeAchievement = new TypeAchievement();
            // With Id "3" this reads 第3段; a null Id gives 第段.
            _typeAchievement.AchievementDic["段号"].TypeData.关连值 = "第" + TypeInfo.DuanHao + "段";
            SendState = SendState.Ready;
            // Progress returns to 0, and Init is raised last, after every counter and the new
            // result object are ready.
            RaiseProgressChange(0);
            var handler = Init;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
