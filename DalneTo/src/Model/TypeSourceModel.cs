/*
 * Follows what is typed in the input box. The view hands it every key (KeyDown) and the box's
 * text after every change (TextChange). The first key or character starts the round; each change
 * is compared with TypeData.TypeText, coloured through ISeeVisual (right, wrong, or back to
 * untyped when deleted) and counted: keys, backspaces, enters, back-edits (characters deleted),
 * wrong characters, and one TypeReportData per commit of text. The round ends when the whole text
 * is typed: TypeOver, or Wrong when Config.LastErrorNotSend is on and a character is wrong.
 * Typing again after a pause (F1, or losing focus with Config.IsAutoPause) resumes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DalneTo.Data;
using DalneTo.EnvironmentModel;
using DalneTo.Interface;

namespace DalneTo.Model
{
    /// <summary>
    /// Keeps the comparison state between TextChange calls (_lastText and the pending counters) and
    /// acts as the ITypeState that starts and ends the round.
    /// </summary>
    public class TypeSourceModel : ITypeState
    {
        /// <summary>
        /// 主界面的跟打数据源
        /// </summary>
        public static TypeSourceModel SourceModel { get; set; }

        /// <summary>
        /// Used for runs of wrong characters; runs of right characters get SeeVisual's default
        /// style.
        /// </summary>
        private static readonly Color WrongBgColor = Color.FromArgb(255, 96, 96);
        private static readonly Color WrongForeColor = Color.White;

        /// <summary>
        /// Three subscriptions: losing focus can pause the round, TypeData.Init clears the tracking
        /// state through Reset, and a pause records its start time so that Resume can leave the
        /// paused time out.
        /// </summary>
        public TypeSourceModel(ISeeVisual seeVisual, Form form)
        {
            SeeVisual = seeVisual;
            Form = form;
            if (Form != null)
                Form.Deactivate += Form_Deactivate;
            TypeData.Instance.Init += (sender, args) => Reset();
            TimeModel.Instance.ChangeIsPause += (sender, args) =>
                                                    {
                                                        if (args.Result) _pauseStart = DateTime.Now;
                                                    };
        }

        protected ISeeVisual SeeVisual { get; private set; }

        protected Form Form { get; private set; }

        /// <summary>
        /// The box text as of the last TextChange, cut to the target length; each change is
        /// compared with it to find where the edit begins.
        /// </summary>
        private string _lastText = "";
        /// <summary>
        /// Keys, key codes and time not yet given to a commit; the next TypeReportData takes them
        /// and they are then cleared.
        /// </summary>
        private int _pendingKicks;
        private List<Keys> _pendingCodes = new List<Keys>();
        private TimeSpan _pendingTime;
        /// <summary>
        /// Time of the last commit, or of the start of the round; each commit's UseTime is measured
        /// from it.
        /// </summary>
        private DateTime _lastCommit;
        private DateTime _pauseStart;

        /// <summary>
        /// 输入框中按下的键
        /// </summary>
        public void KeyDown(Keys key)
        {
            //键盘钩子取到数据时由钩子计数
            if (KeyBoardHookModel.hKeyboardHook == 1) return;
            // When the hook is active, HookKey counts the keys instead, so each key is counted
            // once.
            AddKey(key);
        }

        /// <summary>
        /// 键盘钩子取到的键，只计本窗体在前台时的；钩子可能在别的线程上，交给界面线程计数
        /// </summary>
        internal void HookKey(Keys key)
        {
            if (Form == null)
                AddKey(key);
            else
                Form.UIThread(() => { if (APIOpration.GetForegroundWindow() == Form.Handle) AddKey(key); });
        }

        private void AddKey(Keys key)
        {
            var data = TypeData.Instance;
            // Function keys (including the F1 pause key) and bare modifiers neither count nor
            // start the round.
            if ((key >= Keys.F1 && key <= Keys.F24) || key == Keys.ShiftKey || key == Keys.ControlKey || key == Keys.Menu)
                return;
            // Keys count only while a text is loaded and the round is waiting, typing or paused.
            if (!CanType(data)) return;
            Resume(data);
            // The first counted key starts the round and its clock.
            if (data.TypeState == TypeState.WaitType)
                Begin(DateTime.Now);
            data.KickTimes++;
            if (key == Keys.Back) data.BackSpaces++;
            else if (key == Keys.Enter) data.Enters++;
            _pendingKicks++;
            _pendingCodes.Add(key);
        }

        /// <summary>
        /// 输入框的文字改变
        /// </summary>
        public void TextChange(string text)
        {
            var data = TypeData.Instance;
            text = text ?? "";
            // Repeated events with the same text are ignored, so nothing is counted twice.
            if (!CanType(data) || text == _lastText) return;
            var now = DateTime.Now;
            Resume(data);
            if (data.TypeState == TypeState.WaitType)
            {
                // While waiting, an empty box (for example after clearing it) does not start the
                // round.
                if (text.Length == 0) return;
                Begin(now);
            }
            string target = data.TypeText;
            // Characters past the end of the target are dropped, so every later target[i] has a
            // matching text[i].
            if (text.Length > target.Length) text = text.Substring(0, target.Length);
            // same is the length of the common prefix. For example, _lastText "abcd" and text
            // "abx" give same 2: two characters were deleted and "x" was added.
            int same = 0;
            while (same < text.Length && same < _lastText.Length && text[same] == _lastText[same]) same++;

            var tempData = TempData.Instance;
            var reports = tempData.TypeReport;
            // In that example BackTimes grows by 2, and positions 2 and 3 each get one more count
            // in BackReport.
            if (_lastText.Length > same)
            {
                //回改
                data.BackTimes += _lastText.Length - same;
                for (int i = same; i < _lastText.Length; i++)
                {
                    int count;
                    tempData.BackReport.TryGetValue(i, out count);
                    tempData.BackReport[i] = count + 1;
                }
                //删去的上屏记录，其击键和用时计入下一次上屏
                for (int i = reports.Count - 1; i >= 0 && reports[i].Start + reports[i].Word.Length > same; i--)
                {
                    var report = reports[i];
                    if (report.Start < same)
                    {
                        report.Word = report.Word.Substring(0, same - report.Start);
                        break;
                    }
                    _pendingKicks += report.Kicks;
                    _pendingTime += report.UseTime;
                    _pendingCodes.InsertRange(0, report.SourceCode);
                    reports.RemoveAt(i);
                }
                var theme = GlobalModel.Instance.Theme;
                // The deleted span is repainted in the theme's DBgColor and DForeColor without
                // scrolling the view.
                SeeVisual.SetWordStyleNotAutoScroll(same, _lastText.Length - same, theme.DBgColor, theme.DForeColor);
            }
            if (text.Length > same)
            {
                string added = text.Substring(same);
                // The new commit gets the keys since the last commit, plus anything moved over
                // from removed commits. Its UseTime is the time since _lastCommit plus that moved
                // time.
                reports.Add(new TypeReportData
                                {
                                    Start = same,
                                    Word = added,
                                    Kicks = _pendingKicks,
                                    UseTime = now - _lastCommit + _pendingTime,
                                    SourceCode = _pendingCodes
                                });
                _pendingKicks = 0;
                _pendingCodes = new List<Keys>();
                _pendingTime = TimeSpan.Zero;
                _lastCommit = now;
                var record = GlobalModel.Instance.Record;
                // Only newly added characters count toward the record; deleting and retyping them
                // counts them again.
                record.TypeCount += added.Length;
                record.TotayCount += added.Length;
                // Only the part from same onward is coloured; the text before it keeps its earlier
                // colours.
                ColourTyped(text, target, same);
            }
            _lastText = text;
            // Rebuilt from the whole text on every change, so fixing a character takes it off the
            // list.
            data.ErrorWords = Enumerable.Range(0, text.Length).Where(i => text[i] != target[i]).ToList();
            data.TypedLength = text.Length;
            // CanType made sure the target is not empty, so the division is defined. For example,
            // 30 of 120 characters gives 0.25.
            data.RaiseProgressChange(text.Length * 1.0 / target.Length);
            // The round ends when the length matches, whether or not some characters are wrong.
            if (text.Length == target.Length)
            {
                // Counts only commits longer than one character; for example, commits "ab", "c"
                // and "def" give 5.
                tempData.LastTypeWords = reports.Where(o => o.Word.Length > 1).Sum(o => o.Word.Length);
                data.GetTypeAchievement().AchievementDic["打词"].TypeData.关连值 = tempData.LastTypeWords;
                // Wrong is chosen only when there is at least one wrong character and
                // LastErrorNotSend is on; otherwise the state is TypeOver.
                var state = data.ErrorWords.Count > 0 && GlobalModel.Instance.Config.LastErrorNotSend
                                ? TypeState.Wrong
                                : TypeState.TypeOver;
                End(state, now, false);
            }
        }

        /// <summary>
        /// 对的字和错的字分段着色
        /// </summary>
        private void ColourTyped(string text, string target, int start)
        {
            // Groups neighbouring positions that are all right or all wrong. The loop runs one
            // step past the end to close the last group. For example, "axc" against "abc" gives
            // right [0,1), wrong [1,2), right [2,3).
            int runStart = start;
            for (int i = start; i <= text.Length; i++)
            {
                if (i < text.Length && i > runStart && (text[i] == target[i]) == (text[runStart] == target[runStart]))
                    continue;
                if (i > runStart)
                {
                    if (text[runStart] == target[runStart])
                        SeeVisual.SetWordStyle(runStart, i - runStart);
                    else
                        SeeVisual.SetWordStyle(runStart, i - runStart, WrongBgColor, WrongForeColor);
                }
                runStart = i;
            }
        }

        private static bool CanType(TypeData data)
        {
            return data.TypeText.Length > 0 &&
                   (data.TypeState == TypeState.WaitType || data.TypeState == TypeState.Typing ||
                    data.TypeState == TypeState.Pause);
        }

        /// <summary>
        /// 暂停后继续打字
        /// </summary>
        private void Resume(TypeData data)
        {
            // Does nothing unless the round is paused.
            if (!TimeModel.Instance.IsPause) return;
            //暂停的时间不计入这次上屏的用时
            _lastCommit += DateTime.Now - _pauseStart;
            TimeModel.Instance.IsPause = false;
            data.TypeState = TypeState.Typing;
        }

        private void Begin(DateTime now)
        {
            // Runs before Start, at the moment the round begins.
            GlobalModel.Instance.Record.CompareDate();
            _lastCommit = now;
            Start(TypeState.Typing, now, false);
        }

        private void Form_Deactivate(object sender, EventArgs e)
        {
            // An automatic pause happens only when the setting is on, the round is running and at
            // least one character has been typed.
            if (GlobalModel.Instance.Config.IsAutoPause && TypeData.Instance.TypeState == TypeState.Typing && _lastText.Length > 0)
                TimeModel.Instance.IsPause = true;
        }

        private void Reset()
        {
            // Called on TypeData.Init, so a newly loaded text is compared from an empty box with
            // no pending keys.
            _lastText = "";
            _pendingKicks = 0;
            _pendingCodes = new List<Keys>();
            _pendingTime = TimeSpan.Zero;
            SeeVisual.ResetVisual();
        }

        #region ITypeState

        public event EventTypeHandler TypeStart;

        public void Start(TypeState typeState, DateTime dateTime, bool tickOut)
        {
            // The start time is written both to TypeData and to TimeModel's list of start times
            // before TypeStart is raised.
            var data = TypeData.Instance;
            data.StartTime = dateTime;
            TimeModel.Instance.StartTime.Add(dateTime);
            data.TypeState = typeState;
            var handler = TypeStart;
            if (handler != null) handler(new TyInfo(typeState), dateTime, tickOut);
        }

        public event EventTypeHandler TypeEnd;

        public void End(TypeState typeState, DateTime dateTime, bool tickOut)
        {
            var data = TypeData.Instance;
            TimeModel.Instance.EndTime.Add(dateTime);
            // The end time is added and Compute runs before the state changes and TypeEnd is
            // raised, so handlers of TypeEnd see the computed figures.
            TimeModel.Instance.Compute(dateTime);
            data.EndTime = dateTime;
            data.TypeState = typeState;
            var handler = TypeEnd;
            if (handler != null) handler(new TyInfo(typeState), dateTime, tickOut);
        }

        #endregion
    }
}
