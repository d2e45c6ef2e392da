using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Interface;
using DalneTo.Model;
using DalneTo.Model.DicManage;

namespace CalnoBex.Controls
{
    /// <summary>
    /// 跟打区：在 RichTextBox 上着色、滚动；开启编码提示时，页面加载完成后改由 WebBrowserVisual 显示
    /// </summary>
    public class SeeRichTextBox : RichTextBox, ISeeVisual
    {
        /// <summary>
        /// 打对的字的底色和字色；未打的字用 Theme.DBgColor 和 Theme.DForeColor
        /// </summary>
        public static readonly Color RightBgColor = Color.FromArgb(128, 128, 128);

        public static readonly Color RightForeColor = Color.White;

        /// <summary>
        /// Mono 的 RichTextBox 不画字的底色，这时用底色作字色
        /// </summary>
        private static readonly bool NoBackColor = Type.GetType("Mono.Runtime") != null;

        public WebBrowserVisual Visual { get; private set; }

        private readonly ToolTip _codeTip = new ToolTip();

        private DicManage _dicManage;

        private List<WordClass> _words = new List<WordClass>();

        private bool _browserLoaded;

        public SeeRichTextBox()
        {
            ScrollBars = RichTextBoxScrollBars.ForcedVertical;
            Visual = new WebBrowserVisual(this) { Open = false };
            Visual.InitCompleted += (sender, args) => this.UIBeginThread(() =>
            {
                if (!args.Result)
                {
                    Visual.Close();
                    return;
                }
                _browserLoaded = true;
                Visual.Show();
                Visual.SetBrowserFont(Font.FontFamily, Font.Size);
                Visual.SetBFColor(BackColor, ForeColor);
                Visual.SetTypeText(Text);
            });
        }

        private DicManage Dic
        {
            get
            {
                if (_dicManage == null)
                {
                    _dicManage = new DicManage();
                    _dicManage.CalcCompleted += (sender, args) =>
                    {
                        if (args.Exception != null || args.Result == null) return;
                        _words = args.Result;
                        this.UIBeginThread(() => Visual.SetWord(_words, Text));
                    };
                }
                return _dicManage;
            }
        }

        /// <summary>
        /// 换上新的跟打文字；开启编码提示时同时查词并打开网页视图
        /// </summary>
        public void SetTypeText(string text)
        {
            this.UIThread(() =>
            {
                Text = text;
                _words = new List<WordClass>();
                ResetVisual();
                if (GlobalModel.Instance.Config.CodeTips)
                {
                    Visual.Open = true;
                    Visual.Init();
                    if (!_browserLoaded)
                    {
                        //页面未加载完成前仍显示 RichTextBox
                        Visual.Browser.Visible = false;
                        ScrollBars = RichTextBoxScrollBars.ForcedVertical;
                    }
                    Visual.SetTypeText(text);
                    Dic.SetText(text);
                }
                else
                {
                    Visual.Close();
                }
            });
        }

        #region ISeeVisual

        /// <summary>
        /// 打对的字
        /// </summary>
        public void SetWordStyle(int start, int length)
        {
            SetWordStyle(start, length, RightBgColor, RightForeColor);
        }

        public void SetWordStyle(int start, int length, Color bgColor, Color fColor)
        {
            Colour(start, length, bgColor, fColor, true);
            this.UIThread(() => Visual.SetWordStyle(start, length, bgColor, fColor));
        }

        public void SetWordStyleNotAutoScroll(int start, int length, Color bgColor, Color fColor)
        {
            Colour(start, length, bgColor, fColor, false);
            this.UIThread(() => Visual.SetWordStyleNotAutoScroll(start, length, bgColor, fColor));
        }

        private void Colour(int start, int length, Color bgColor, Color fColor, bool scroll)
        {
            this.UIThread(() =>
            {
                if (start < 0 || length <= 0 || start >= TextLength) return;
                Select(start, Math.Min(length, TextLength - start));
                SelectionBackColor = bgColor;
                SelectionColor = NoBackColor && bgColor != BackColor ? bgColor : fColor;
                Select(Math.Min(start + length, TextLength), 0);
                if (scroll) ScrollToCaret();
            });
        }

        public string GetText()
        {
            string text = "";
            this.UIThread(() => text = Text);
            return text;
        }

        public new void ScrollToCaret()
        {
            this.UIThread(() => base.ScrollToCaret());
        }

        public Size GetClientSize()
        {
            return ClientSize;
        }

        public int GetSelectionStart()
        {
            return SelectionStart;
        }

        public void ResetVisual()
        {
            this.UIThread(() =>
            {
                var theme = GlobalModel.Instance.Theme;
                BackColor = theme.DBgColor;
                ForeColor = theme.DForeColor;
                SelectAll();
                SelectionBackColor = theme.DBgColor;
                SelectionColor = theme.DForeColor;
                Select(0, 0);
                base.ScrollToCaret();
                _codeTip.Hide(this);
                Visual.Reset();
            });
        }

        public void ScrollTo(int index)
        {
            this.UIThread(() =>
            {
                Select(Math.Max(0, Math.Min(index, TextLength)), 0);
                base.ScrollToCaret();
                Visual.ScrollTo(index);
            });
        }

        /// <summary>
        /// 显示 start 处词的编码：先找查词结果里盖住 start 的词，没有就查 start 起 length 个字
        /// </summary>
        public void ShowCurrentCode(int start, int length)
        {
            if (start < 0 || start >= TextLength) return;
            var word = _words.Find(o => o.Start <= start && start < o.Start + o.Length);
            string text = word != null ? Text.Substring(word.Start, word.Length) : Text.Substring(start, Math.Min(length, TextLength - start));
            var found = Dic.SearchText(text);
            string tips = found == null ? text + "\n未找到编码" : text + "\n编码：" + found.Code;
            this.UIThread(() =>
            {
                if (Visual.Browser.Visible)
                {
                    Visual.ShowTips(tips);
                }
                else
                {
                    var point = GetPositionFromCharIndex(start);
                    _codeTip.Show(tips, this, point.X, point.Y + Font.Height + 4, 3000);
                }
            });
        }

        #endregion
    }
}
