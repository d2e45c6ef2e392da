/*
 * Paging for the score history: a total count, a page size and a loader called with the
 * 1-based page number. LoadIndex keeps the number within the pages and raises ChangePageIndex
 * when it moves; setting TotalCount raises ChangePageCount when the number of pages changes.
 */
using System;
using DalneTo.Base;

namespace DalneTo.Model
{
    /// <summary>
    /// 分页
    /// </summary>
    public class SplitePageModel : IDisposable
    {
        private Action<int> LoadPage { get; set; }

        public SplitePageModel(int totalCount, int pageSize, Action<int> loadPage)
        {
            PageSize = pageSize;
            _totalCount = totalCount;
            LoadPage = loadPage;
            PageIndex = 1;
        }

        public int PageSize { get; private set; }

        private int _totalCount;
        /// <summary>
        /// 记录总数
        /// </summary>
        public int TotalCount
        {
            get { return _totalCount; }
            set
            {
                int oldCount = PageCount;
                _totalCount = value;
                if (oldCount != PageCount)
                {
                    var handler = ChangePageCount;
                    if (handler != null) handler(this, new TyEventArgs<int>(PageCount));
                }
            }
        }

        /// <summary>
        /// 页数
        /// </summary>
        public int PageCount
        {
            get { return (TotalCount + PageSize - 1) / PageSize; }
        }

        /// <summary>
        /// 当前页，从1开始
        /// </summary>
        public int PageIndex { get; private set; }

        public event EventHandler<TyEventArgs<int>> ChangePageCount;

        public event EventHandler<TyEventArgs<int>> ChangePageIndex;

        /// <summary>
        /// 加载指定页
        /// </summary>
        public void LoadIndex(int index)
        {
            index = Math.Max(1, Math.Min(index, PageCount));
            if (index != PageIndex)
            {
                PageIndex = index;
                var handler = ChangePageIndex;
                if (handler != null) handler(this, new TyEventArgs<int>(index));
            }
            if (LoadPage != null)
            {
                LoadPage(PageIndex);
            }
        }

        /// <summary>
        /// 重新加载当前页
        /// </summary>
        public void LoadCurrent()
        {
            LoadIndex(PageIndex);
        }

        public void Dispose()
        {
            ChangePageCount = null;
            ChangePageIndex = null;
            LoadPage = null;
        }
    }
}
