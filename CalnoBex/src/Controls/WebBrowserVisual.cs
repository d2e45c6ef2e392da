/*
 * Overlays a WebBrowser on a RichTextBox and mirrors the text into an HTML page, so characters and
 * recognised words can be styled by page script functions called through InvokeScript. Init builds
 * the page once, over two navigations, and raises InitCompleted with success or the caught
 * exception. The other methods then push text, word markup, styles, colors, scrolling and tips
 * into the page. Open is shared state: Close clears it and restores the text box scroll bars, Show
 * sets it again, and most page-updating methods return without effect while it is false. The
 * instance is also the page's ObjectForScripting, hence the COM visibility attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DalneTo.Model;
using System.Drawing;
using DalneTo.Base;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using DalneTo.Model.DicManage;
using CalnoBex.Properties;
using System.Web;

namespace CalnoBex.Controls
{
    [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class WebBrowserVisual
    {

        public WebBrowser Browser;

        /// <summary>
        /// Becomes true only when SetWord marks words; SetTypeText clears it, and Reset clears it
        /// when a document exists.
        /// </summary>
        public bool HasSetWord { get; private set; } = false;

        private bool _open = true;

        public bool Open
        {
            get { return _open; }
            set
            {
                _open = value;
            }
        }

        public int SelectionStart { get; set; }

        /// <summary>
        /// BrowserLoaded marks that the blank first navigation completed; HtmlLoaded marks that the
        /// generated page completed after it.
        /// </summary>
        private bool BrowserLoaded;

        private bool HtmlLoaded;

        public bool ClearWords { get; set; }

        private bool inited = false;

        public WebBrowserVisual(RichTextBox richTextBox)
        {
            Browser = new WebBrowser
            {

                IsWebBrowserContextMenuEnabled = false,
                Name = "webBrowser1",
                ScrollBarsEnabled = false,
                ScriptErrorsSuppressed = false,// 兼容不是IE11的情况
                WebBrowserShortcutsEnabled = false,
                Dock = DockStyle.Fill,
                Visible = false,

            };
            // The browser is docked inside the RichTextBox and starts hidden, so the text box
            // shows until Init or Show makes the overlay visible.
            richTextBox.Controls.Add(Browser);
            this.R = richTextBox;
        }
        public RichTextBox R { get; private set; }

        public void Init()
        {
            if (!Open)
            {
                Browser.Visible = false;
                return;
            }

            if (inited)
            {
                return;
            }
            inited = true;
            // The text box scroll bars are turned off while the overlay covers it; Close turns
            // them back on.
            R.ScrollBars = RichTextBoxScrollBars.None;
            Browser.Visible = true;
            // ObjectForScripting needs a COM-visible object, which the class attribute provides,
            // so page script can reach this instance's public members.
            Browser.ObjectForScripting = this;
            Browser.ContextMenuStrip = R.ContextMenuStrip;

            string html = GetHtml();

            // This handler fires twice during setup. First, for the blank page from Navigate(""),
            // it marks BrowserLoaded and loads the generated HTML through DocumentText. Then, for
            // that HTML, it raises InitCompleted(true) once. Any later completions fall into the
            // first branch and do nothing more.
            Browser.DocumentCompleted += (sender, args) =>
            {
                if (BrowserLoaded)
                {
                    if (!HtmlLoaded)
                    {
                        HtmlLoaded = true;
                        OnInitCompleted(new DalneTo.Base.TyEventArgs<bool>(true, null));
                    }
                    return;
                }
                try
                {
                    BrowserLoaded = true;
                    var doc = Browser.Document;
                    if (doc != null && doc.Window != null)
                    {

                        //抑制Script错误
                        doc.Window.Error += (o, eventArgs) =>
                        {
                            eventArgs.Handled = true;//错误已处理,不弹窗
                        };
                    }

                    SetBrowserText(html);

                }
                catch (Exception ex)
                {
                    // A failure here turns the overlay off and reports false with the exception.
                    // BrowserLoaded is reset, so a later completion would run this branch again.
                    Close();
                    BrowserLoaded = false;
                    OnInitCompleted(new TyEventArgs<bool>(false, ex));
                }
            };
            // The handler is attached before navigating so the first completion is not missed.
            Browser.Navigate("");
        }


        public void Close()
        {
            Open = false;
            // Close leaves inited set and the page loaded, so Show can reveal the overlay again
            // without rebuilding it.
            R.ScrollBars = RichTextBoxScrollBars.ForcedVertical;
            Browser.Visible = false;
        }

        public void Show()
        {
            Open = true;
            if (!inited)
            {
                Init();
            }
            R.ScrollBars = RichTextBoxScrollBars.None;
            Browser.Visible = true;
            HideTips();
        }

        /// <summary>
        /// Wraps every character, HTML-encoded, in its own span with id _0, _1 and so on in text
        /// order, then hands the whole string to setText. For "a&lt;" that gives &lt;span
        /// id='_0'&gt;a&lt;/span&gt;&lt;span id='_1'&gt;&amp;lt;&lt;/span&gt;. Returns false only
        /// when closed; with no document it still returns true and clears HasSetWord.
        /// </summary>
        public bool SetTypeText(string text)
        {
            if (!Open)
            {
                return false;
            }
            var doc = Browser.Document;
            if (doc != null)
            {
                string str = "";
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    str += string.Format("<span id='_" + i + "'>{0}</span>", HttpUtility.HtmlEncode(c));
                }
                doc.InvokeScript("setText", new object[] { str });
            }
            HasSetWord = false;
            return true;
        }


        /// <summary>
        /// Fills the SeeArea template by replacing its &lt;!--jq--&gt; and &lt;!--css--&gt; markers
        /// with inline script and style blocks taken from the other two resources.
        /// </summary>
        private string GetHtml()
        {
            var js = Resources.jquery_3_0_0;
            var css = Resources.typo;
            return Resources.SeeArea.Replace("<!--jq-->", "<script>" + js + "</script>").Replace("<!--css-->", "<style>" + css + "</style>");
        }


        private void SetBrowserText(string text)
        {
            Browser.DocumentText = text;
        }

        public void SetBrowserFont(FontFamily fontFamily, float size)
        {
            if (!Open)
            {
                return;
            }
            if (Browser == null)
            {
                return;
            }
            var doc = Browser.Document;
            if (doc != null)
            {
                doc.InvokeScript("setFont", new object[] { fontFamily.Name, size });
            }
        }



        public void SetBFColor(Color dBgColor, Color dForeColor)
        {
            if (!Open)
            {
                return;
            }
            var doc = Browser.Document;
            if (doc != null)
            {
                doc.InvokeScript("setBFColor", new object[] { ConvertToHex(dBgColor), ConvertToHex(dForeColor) });
            }
        }

        /// <summary>
        /// ColorTranslator.ToHtml gives a name for named and system colors and #RRGGBB otherwise;
        /// RGB(23,156,82) becomes #179C52.
        /// </summary>
        private string ConvertToHex(Color color)
        {
            return ColorTranslator.ToHtml(color);
        }

        /// <summary>
        /// Highlights length characters from start using the current theme colors. SelectionStart
        /// is stored as start - length, so start 10 with length 3 records 7.
        /// </summary>
        public void SetWordStyle(int start, int length)
        {
            if (!Open)
            {
                return;
            }
            var dBgColor = GlobalModel.Instance.Theme.DBgColor;
            var dForeColor = GlobalModel.Instance.Theme.DForeColor;

            SelectionStart = start - length;
            var doc = Browser.Document;
            if (doc != null)
            {
                doc.InvokeScript("setWordStyle", new object[] { start, length, ConvertToHex(dBgColor), ConvertToHex(dForeColor) });
            }
        }

        /// <summary>
        /// Same as the themed overload but with explicit colors, and it runs even while Open is
        /// false.
        /// </summary>
        public void SetWordStyle(int start, int length, Color bgColor, Color fColor)
        {
            var doc = Browser.Document;
            SelectionStart = start - length;
            if (doc != null)
            {
                doc.InvokeScript("setWordStyle", new object[] { start, length, ConvertToHex(bgColor), ConvertToHex(fColor) });
            }
        }

        /// <summary>
        /// Passes a fifth "noAutoScroll" argument to the same setWordStyle function; it is also not
        /// gated by Open.
        /// </summary>
        internal void SetWordStyleNotAutoScroll(int start, int length, Color bgColor, Color fColor)
        {
            var doc = Browser.Document;
            SelectionStart = start - length;
            if (doc != null)
            {
                doc.InvokeScript("setWordStyle", new object[] { start, length, ConvertToHex(bgColor), ConvertToHex(fColor), "noAutoScroll" });
            }
        }

        public void Reset()
        {
            if (!Open)
            {
                return;
            }
            var doc = Browser.Document;
            var dBgColor = GlobalModel.Instance.Theme.DBgColor;
            var dForeColor = GlobalModel.Instance.Theme.DForeColor;
            if (doc != null)
            {
                doc.InvokeScript("reset", new object[] { ConvertToHex(dBgColor), ConvertToHex(dForeColor) });
                HasSetWord = false;
            }
        }


        public event EventHandler<DalneTo.Base.TyEventArgs<bool>> InitCompleted;

        protected virtual void OnInitCompleted(DalneTo.Base.TyEventArgs<bool> e)
        {
            var handler = InitCompleted;
            if (handler != null) handler(this, e);
        }


        public void ScrollTo(int index)
        {
            if (!Open)
            {
                return;
            }
            var doc = Browser.Document;
            if (doc != null)
            {
                doc.InvokeScript("scroll", new object[] { index });
            }

        }

        public void SetBackground(string url)
        {
            if (!Open)
            {
                return;
            }
            var doc = Browser.Document;
            if (doc != null)
            {
                doc.InvokeScript("setBackground", new object[] { url });
            }

        }


        /// <summary>
        /// Builds one encoded span per character, as SetTypeText does, then wraps each recognised
        /// word in an outer span carrying classes, a tooltip title and data-code/data-index
        /// attributes. The joined HTML goes to setHtml. An empty result returns before HasSetWord
        /// changes. Otherwise HasSetWord is set before building, and any exception, such as a word
        /// range past the end of the text, is logged rather than thrown.
        /// </summary>
        public void SetWord(List<WordClass> result, string text)
        {

            if (!Open)
            {
                return;
            }

            if (result.Count == 0)
            {
                return;
            }

            var doc = Browser.Document;

            HasSetWord = true;



            try
            {
                List<string> htmlArray = new List<string>(text.Length);

                htmlArray.AddRange(text.Select((t, index) => "<span id='_" + index + "'>" + HttpUtility.HtmlEncode(t) + "</span>"));


                string className = "";
                foreach (var item in result)
                {
                    string title = item.Word + "\n编码：" + item.Code + "\n重数：";

                    // Class from code length: 1 adds none, 2 and 3 add their own class, and any
                    // other length, including 0 or more than 3, falls to length4.
                    className = item.Code.Length switch
                    {
                        3 => " length3",
                        2 => " length2",
                        1 => "",
                        _ => " length4",
                    };

                    // Index 1 adds only the title suffix; 2 adds class two; 3 and above add thr
                    // with 三 or N重 (for example 5重). Index 0 or negative adds nothing.
                    switch (item.Index)
                    {
                        case 1:
                            title += "一";
                            break;
                        case 2:
                            className += " two";
                            title += "二";
                            break;
                        default:
                            if (item.Index >= 3)
                            {
                                className += " thr";
                                if (item.Index == 3)
                                {
                                    title += "三";
                                }
                                else
                                {
                                    title += (item.Index + "重");
                                }

                            }
                            break;
                    }
                    // The opening tag goes before the first character's span and the closing tag
                    // after the last one's, so words nest around character spans. For text "abc"
                    // with Start 1 and Length 2, the words span encloses spans _1 and _2.
                    htmlArray[item.Start] = "<span class='words" + className + "' title='" + title + "' data-code='" + item.Code + "' data-index='" + item.Index + "'>" + htmlArray[item.Start];

                    htmlArray[item.Start + item.Length - 1] += "</span>";

                }


                var html = new StringBuilder();

                foreach (var item in htmlArray)
                {
                    html.Append(item);
                }

                if (doc != null)
                {
                    doc.InvokeScript("setHtml", new object[] { html.ToString() });
                }
                HideTips();
            }
            catch (Exception ex)
            {
                DalneTo.Model.LogModel.Instance.WriteLog(DalneTo.Model.LogType.Error, ex);
            }
        }

        /// <summary>
        /// ClearWords is set whenever the overlay is open, even if no document exists.
        /// </summary>
        public void ClearDic()
        {
            if (!Open)
            {
                return;
            }
            var doc = Browser.Document;
            if (doc != null)
            {
                doc.InvokeScript("clearWords", new object[0]);
            }

            ClearWords = true;
        }

        # region 编码提示框

        public void ShowTips(string str)
        {
            if (!Open)
            {
                return;
            }
            var doc = Browser.Document;
            if (doc != null)
            {
                doc.InvokeScript("showTips", new object[] { str });
            }
        }


        public void HideTips()
        {
            if (!Open)
            {
                return;
            }
            var doc = Browser.Document;
            if (doc != null)
            {
                doc.InvokeScript("hideTips", new object[0]);
            }
        }

        public void ShowTips2(string str)
        {
            if (!Open)
            {
                return;
            }
            var doc = Browser.Document;
            if (doc != null)
            {
                doc.InvokeScript("showTips2", new object[] { str });
            }
        }

        #endregion
    }
}
