/*
 * Shows a paging bar: PageCount and PageFirst rebuild the numbered buttons inside panelEx1, and
 * the bar's width follows the number of buttons while it stays centred in its parent. No more than
 * ten page slots are shown; when more than ten pages remain from PageFirst, slot 8 is an ellipsis
 * and slot 9 is the last page. Setting NowIndex clamps the value, resets the previous button's
 * colour, shifts the window when the new page falls outside it, and highlights the new button. A
 * click on a page number sets NowIndex and raises ChangePageIndex. The ellipsis and the arrow
 * buttons only move the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Base;

namespace CalnoBex.Controls
{
    public partial class MMTurnPage : UserControl
    {
        public MMTurnPage()
        {
            InitializeComponent();
            // Double buffering stops flicker while the page buttons are cleared and recreated.
            this.SetStyle(ControlStyles.UserPaint |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.DoubleBuffer |
            ControlStyles.OptimizedDoubleBuffer, true);
        }
        int _pageCount = 1;
        /// <summary>
        /// 总页数
        /// </summary>
        [System.ComponentModel.DisplayName("总页数")]
        public int PageCount
        {
            get { return _pageCount; }
            set
            {
                // A value of zero or less only hides the bar and keeps the old count and buttons;
                // a count of 1 rebuilds the buttons but leaves Visible unchanged.
                if (value > 0)
                {
                    // GetButton appends each new button to PageBtns, so the list is cleared first
                    // to match the rebuilt panel.
                    PageBtns.Clear();
                    _pageCount = value;
                    if (value > 1)
                    {
                        this.Visible = true;
                    }
                    CreateButton(value);
                }
                else
                {
                    this.Visible = false;
                }
            }
        }
        int _pageFirst = 1;
        /// <summary>
        /// 第一页
        /// </summary>
        public int PageFirst
        {
            get { return _pageFirst; }
            set
            {
                // Only zero and values above PageCount are clamped; every assignment rebuilds all
                // buttons, even when the value is unchanged.
                if (value == 0)
                {
                    _pageFirst = 1;
                }
                else if (value > PageCount)
                {
                    _pageFirst = PageCount;
                }
                else
                {
                    _pageFirst = value;
                }
                PageBtns.Clear();
                CreateButton(PageCount);

            }
        }
        /// <summary>
        /// 开始pageindexFirst的位置
        /// </summary>
        Point _startPoint = new Point(242, 473);
        /// <summary>
        /// Holds the buttons shown now; pages are found in it by comparing TextShow with the page
        /// number.
        /// </summary>
        List<MMButtonWin8> PageBtns = new List<MMButtonWin8>();
        int _nowIndex = 1;
        /// <summary>
        /// 索引
        /// </summary>
        public int NowIndex
        {
            get { return _nowIndex; }
            set
            {
                // The old index goes through LastIndex first, and that setter restores the normal
                // colour of the old page's button.
                LastIndex = _nowIndex;
                if (value > PageCount)
                {
                    _nowIndex = PageCount;
                }
                else if (value <= 0)
                {
                    _nowIndex = 1;
                }
                else
                {
                    _nowIndex = value;
                }
                if (PageBtns.Count > 0)
                {
                    // Jumping to the last page of a long list shows its last ten pages; for
                    // example, 25 pages gives PageFirst 16 and buttons 16 to 25.
                    if (_nowIndex == PageCount && PageCount > 10)
                    {
                        int first = PageCount - 9;
                        first = first <= 0 ? 1 : first;
                        PageFirst = first;
                    }
                    else
                    {
                        // A step of +1 or -1 shifts the window by NextPage or PrePage, and a
                        // longer jump centres on the page; for example, with PageFirst 1, going
                        // from page 3 to page 10 gives offset 7, and NextPage(10) sets PageFirst
                        // to 5.
                        int offset = _nowIndex - LastIndex;
                        ///如果当前页大于第一个数字的索引+8
                        if (_nowIndex > PageFirst + 8)
                        {
                            if (offset == 1)
                            {
                                NextPage();
                            }
                            else if (offset == -1)
                            {
                                PrePage();
                            }
                            else
                            {
                                NextPage(_nowIndex);//直接点数字右移。
                            }

                        }
                        // A page to the left of the window is also centred through NextPage(int).
                        if (_nowIndex < PageFirst)
                        {
                            NextPage(_nowIndex);
                        }
                    }
                    // The highlight is applied after any window shift because changing PageFirst
                    // recreated the buttons; the ellipsis text never equals a number, so it is
                    // never highlighted.
                    foreach (MMButtonWin8 item in PageBtns)
                    {
                        if (item.TextShow == _nowIndex.ToString())
                        {
                            SetHighlight(item);
                            break;
                        }
                    }
                }
            }
        }
        int _lastIndex = 1;

        /// <summary>
        /// Values of zero or less become 1, and the matching button, if it is shown, gets the
        /// normal colour.
        /// </summary>
        private int LastIndex
        {
            get { return _lastIndex; }
            set
            {
                _lastIndex = value <= 0 ? 1 : value;
                if (PageBtns.Count > 0)
                {
                    foreach (MMButtonWin8 mm in PageBtns)
                    {
                        if (mm.TextShow == _lastIndex.ToString())
                        {
                            SetNormallight(mm);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// count is the number of pages from PageFirst to the end. Up to ten pages get one button
        /// each. Otherwise, for example with 30 pages and PageFirst 5, the bar shows 5 to 12, an
        /// ellipsis and 30.
        /// </summary>
        private void CreateButton(int pageCount)
        {
            if (pageCount == 0)
            {
                this.Visible = false;
                return;
            }
            int first = PageFirst;
            var oldButtons = new Control[panelEx1.Controls.Count];
            panelEx1.Controls.CopyTo(oldButtons, 0);
            panelEx1.Controls.Clear();
            // The old buttons and their fonts are released, not only detached.
            foreach (Control old in oldButtons)
            {
                old.Font.Dispose();
                old.Dispose();
            }
            int count = pageCount - first + 1;
            // The panel has already been cleared, so a negative count leaves it empty.
            if (count < 0)
            {
                return;
            }
            int len = 0;
            if (count <= 10)
            {
                for (int i = first; i <= pageCount; i++)
                {
                    MMButtonWin8 mm = GetButton(i, len);
                    // Each button is 25 pixels wide with a 2-pixel gap, so the buttons sit at x =
                    // 2, 29, 56 and so on.
                    mm.Left = 2 + len * (mm.Width + 2);
                    panelEx1.Controls.Add(mm);
                    len++;
                }
                // 60 covers the two 30-pixel arrow buttons and each page button adds 27; for
                // example, ten buttons give 333.
                SetWidth(60 + len * 27 + 2 + 1);
            }
            else
            {
                int index = 0;
                len = 0;
                int to = first + 9 > pageCount ? pageCount : first + 9;
                for (int i = first; i <= to; i++)
                {
                    if (len == 8)
                    {
                        index = 0;
                    }
                    else if (len == 9)
                    {
                        index = pageCount;
                    }
                    else
                    {
                        index = i;
                    }
                    MMButtonWin8 mm = GetButton(index, len);
                    mm.Left = 2 + len * (mm.Width + 2);
                    panelEx1.Controls.Add(mm);
                    len++;
                }
                SetWidth(60 + len * 27 + 2 + 1);
            }
        }


        private void SetWidth(int width)
        {
            this.Width = width;
            var parent = Parent;
            if (parent != null)
            {
                // Centres the bar horizontally in its parent.
                this.Left = parent.Width / 2 - (this.Width / 2);
            }
        }

        /// <param name="tag">索引</param>
        MMButtonWin8 GetButton(int index, int tag)
        {
            MMButtonWin8 mm = new MMButtonWin8()
            {
                TextShow = index == 0 ? "..." : index.ToString(),
                BackColor = Color.Transparent,
                BorderColor = Color.Black,
                ButtonBackColor = index == NowIndex ? Color.FromArgb(25, 158, 95) : Color.FromArgb(25, 118, 95),
                ForeColor = Color.White,
                Cursor = Cursors.Hand,
                Font = new Font("Verdana", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))),
                Margin = new Padding(0),
                PenWidth = 1,
                Size = new Size(25, 25),
                TabIndex = 0,
                Tag = tag
            };
            mm.Click += (sender, args) =>
            {
                mm.BorderColor = Color.FromArgb(32, 39, 39);
                if (index == 0)
                {
                    // The ellipsis advances the window like the next arrow and does not change
                    // NowIndex or raise ChangePageIndex.
                    NextPage();
                }
                else
                {
                    // NowIndex is updated before the event is raised, so handlers that read it see
                    // the new page.
                    NowIndex = index;
                    RasieChangePageIndex(new TyEventArgs<int>(index, null));
                }

            };
            PageBtns.Add(mm);
            return mm;
        }

        /// <summary>
        /// 高亮
        /// </summary>
        private void SetHighlight(MMButtonWin8 mm)
        {
            mm.ButtonBackColor = Color.FromArgb(32, 39, 39);
        }
        /// <summary>
        /// 恢复正常
        /// </summary>
        private void SetNormallight(MMButtonWin8 mm)
        {
            mm.ButtonBackColor = Color.FromArgb(60, 67, 77);
        }

        public event EventHandler<TyEventArgs<int>> ChangePageIndex;
        /// <summary>
        /// 触发点击页码后事件
        /// </summary>
        protected virtual void RasieChangePageIndex(TyEventArgs<int> e)
        {
            // Copying the delegate to a local before the null check keeps a handler removed
            // between the check and the call from causing a null call.
            EventHandler<TyEventArgs<int>> handler = ChangePageIndex;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void NextIndex(int i)
        {
            // Only single steps are accepted; the result is capped at PageCount here, and the
            // NowIndex setter turns anything below 1 into 1.
            if (i != 1 && i != -1)
            {
                return;
            }
            int next = NowIndex + i;
            next = next > PageCount ? PageCount : next;
            NowIndex = next;
            RasieChangePageIndex(new TyEventArgs<int>(NowIndex, null));
        }


        private void btnPre_Click(object sender, EventArgs e)
        {
            PrePage();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            NextPage();
        }

        private void NextPage()
        {
            // Moves the window forward by eight; if that passes PageCount, the window falls back
            // to the last ten pages, or to 1. For example, 12 pages with PageFirst 5 gives 13,
            // which falls back to 3.
            int pageIndexFirst = PageFirst + 8;
            pageIndexFirst = pageIndexFirst > PageCount ? (PageCount - 9 <= 0 ? 1 : PageCount - 9) : pageIndexFirst;
            PageFirst = pageIndexFirst;
        }

        private void NextPage(int next)
        {

            // Places the window so the page sits five slots in; for example, page 14 gives
            // PageFirst 9, and anything below 1 becomes 1.
            int pageIndexFirst = next - 5;
            pageIndexFirst = pageIndexFirst <= 0 ? 1 : pageIndexFirst;
            PageFirst = pageIndexFirst;
        }

        private void PrePage()
        {
            // Moves back by nine; a negative result becomes 1 here, and a result of zero becomes 1
            // in the PageFirst setter. For example, PageFirst 9 gives 0, which becomes 1.
            int pageIndexFirst = PageFirst - 9;
            pageIndexFirst = pageIndexFirst < 0 ? 1 : pageIndexFirst;
            PageFirst = pageIndexFirst;
        }
    }
}
