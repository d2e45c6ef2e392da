/*
 * Shows stored typing scores in a grid, up to 100 rows per page, limited to one day, one month,
 * one year or all records. Each scope's Set…PageModel method builds a SplitePageModel from a row
 * count and a loader callback; the callback fills DataTable and calls FixInfo, which binds it to
 * the grid. Assigning a model to CurrentPageModel moves the page events onto it and syncs
 * mmTurnPage1, and page clicks on mmTurnPage1 come back through LoadIndex. Deleting a record
 * re-runs the handler for the current NState, and a successful database insert reloads the current
 * page until the form closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using CalnoBex.Controls;
using DalneTo.Model;
using DalneTo.Data;
using DalneTo.Extension;
using DalneTo.Base;

namespace CalnoBex.Forms
{
    public partial class TypeHistoryForm : Form
    {
        #region SetProperry
        /// <summary>
        /// Records which scope is on screen so RefreshData can rebuild the same kind of view after
        /// a delete.
        /// </summary>
        public enum NowState
        {
            Totay,      //显示今天
            Month,      //显示本月
            Year,       //显示本年
            All         //显示所有
        }
        /// <summary>
        /// Starts at Totay (the enum's zero value), which matches the day view
        /// TypeHistoryForm_Shown opens with; set by SeeDay, See, SeeYear and btnSeeAll_Click, and
        /// read by RefreshData.
        /// </summary>
        private NowState NState;
        private int _pageCount;
        private int _pageSize;
        private int _total;
        private int _pageCurrent;
        /// <summary>
        /// Holds the last page fetched by a loader callback or by inner; FixInfo binds it, and
        /// background_DoWork only builds the month view when it is non-null.
        /// </summary>
        private DataTable DataTable { get; set; }
        private string GetTotal { get; set; }
        private double Maxjj { get; set; }
        #endregion

        #region 实现分页
        private int _currentRow;

        #endregion

        private SplitePageModel _currentPageModel;
        /// <summary>
        /// The page model currently driving the grid and the pager; at most one model has its page
        /// events wired to this form at a time.
        /// </summary>
        private SplitePageModel CurrentPageModel
        {
            get { return _currentPageModel; }
            set
            {
                // Assigning the same instance again does nothing, so its handlers are never
                // subscribed twice.
                if (_currentPageModel != value)
                {
                    // Must run before the field is overwritten, because it needs the old instance
                    // to unsubscribe from it.
                    CurrentPageModelEventBind(_currentPageModel, value);
                    _currentPageModel = value;
                    if (value != null)
                    {
                        this.UIThread(() =>
                        {
                            this.mmTurnPage1.PageCount = value.PageCount;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Moves the ChangePageCount and ChangePageIndex handlers from the old model to the new
        /// one; either argument may be null, e.g. null old on first assignment.
        /// </summary>
        private void CurrentPageModelEventBind(SplitePageModel oldModel, SplitePageModel newModel)
        {
            if (oldModel != null)
            {
                oldModel.ChangePageCount -= newModel_ChangePageCount;
                oldModel.ChangePageIndex -= newModel_ChangePageIndex;
            }
            if (newModel != null)
            {
                newModel.ChangePageCount += newModel_ChangePageCount;
                newModel.ChangePageIndex += newModel_ChangePageIndex;
            }
        }

        /// <summary>
        /// Mirrors the model's current page index into the pager control.
        /// </summary>
        void newModel_ChangePageIndex(object sender, TyEventArgs<int> e)
        {
            this.UIThread(() =>
            {
                mmTurnPage1.NowIndex = e.Result;
            });
        }

        /// <summary>
        /// Mirrors the model's page count into the pager control.
        /// </summary>
        void newModel_ChangePageCount(object sender, TyEventArgs<int> e)
        {
            this.UIThread(() =>
            {
                mmTurnPage1.PageCount = e.Result;
            });
        }

        public SplitePageModel TodayPageModel;
        /// <summary>
        /// Rebuilds the day model for the given date, disposing the previous one first; it does not
        /// make it current, callers assign CurrentPageModel afterwards.
        /// </summary>
        public void SetTodayPageModel(DateTime dateTime)
        {
            if (TodayPageModel != null)
            {
                TodayPageModel.Dispose();
            }
            // The callback treats pageIndex as 1-based: page 1 gives offset 0, page 3 gives offset
            // 200, so it fetches rows 201 to 300 of that day.
            TodayPageModel = new SplitePageModel(Convert.ToInt32(MainInitModel.Instance.SqliteModel.GetTodayTypeCount(dateTime)), 100, pageIndex =>
                {
                    DataTable = MainInitModel.Instance.SqliteModel.GetTotalTypeScroe(dateTime, 100, (pageIndex - 1) * 100);
                    // Runs after DataTable is assigned because FixInfo reads that property.
                    FixInfo();
                    // The closure captured dateTime, so any later reload of this model, such as
                    // one after an insert, still shows that day even if NowDay has moved on.
                    this.UIThread(() =>
                        lblTime.Text = dateTime.ToString("yyyy-MM-dd")
                    );
                }
            );
        }

        public SplitePageModel MonthPageModel;
        /// <summary>
        /// Month cursor: stepped by PreMonth and NextMonth, reset to the current month by
        /// btnSeeMo_Click.
        /// </summary>
        private DateTime NowMonth = DateTime.Now;
        public void SetMonthPageModel(DateTime dateTime)
        {
            if (MonthPageModel != null)
            {
                MonthPageModel.Dispose();
            }
            // Same paging scheme as the day model, counting and fetching by month.
            MonthPageModel = new SplitePageModel(Convert.ToInt32(MainInitModel.Instance.SqliteModel.GetMonthTypeCount(dateTime)),
                100,
                pageIndex =>
                {
                    DataTable = MainInitModel.Instance.SqliteModel.GetMonthTypeScroe(dateTime, 100, (pageIndex - 1) * 100);
                    FixInfo();
                    this.UIThread(() =>
                        lblTime.Text = dateTime.ToString("yyyy-MM")
                    );
                }
            );
        }

        public SplitePageModel YearPageModel;
        public void SetYearPageModel(DateTime dateTime)
        {
            if (YearPageModel != null)
            {
                YearPageModel.Dispose();
            }
            // Same paging scheme, counting and fetching by year.
            YearPageModel = new SplitePageModel(Convert.ToInt32(MainInitModel.Instance.SqliteModel.GetYearTypeCount(dateTime)),
                100,
                pageIndex =>
                {
                    DataTable = MainInitModel.Instance.SqliteModel.GetYearTypeScroe(dateTime, 100, (pageIndex - 1) * 100);
                    FixInfo();
                    this.UIThread(() =>
                        lblTime.Text = dateTime.ToString("yyyy")
                    );
                }
            );
        }

        public SplitePageModel AllPageModel;
        public void SetAllPageModel()
        {
            if (AllPageModel != null)
            {
                AllPageModel.Dispose();
            }
            // Same paging scheme over every stored score, with no date filter.
            AllPageModel = new SplitePageModel(Convert.ToInt32(MainInitModel.Instance.SqliteModel.GetAllTypeCount()),
                100, pageIndex => 
                {
                    DataTable = MainInitModel.Instance.SqliteModel.GetAllTypeScroe(100, (pageIndex - 1) * 100);
                    FixInfo();
                    this.UIThread(() =>
                        lblTime.Text = "所有"
                    );
                }
            );
        }

        public TypeHistoryForm()
        {
            InitializeComponent();
            // DoubleBuffered is a non-public property of DataGridView, so it is switched on
            // through reflection; the grid then draws off-screen before painting.
            dataGridScore.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dataGridScore, true, null);
            mmTurnPage1.ChangePageIndex += mmTurnPage1_ChangePageIndex;
            // Subscribes to the shared SqliteModel instance; TypeHistoryForm_FormClosed removes
            // this handler so a closed form is not called.
            MainInitModel.Instance.SqliteModel.InsertDataCompleted += SqliteModel_InsertDataCompleted;
            // Day cursor starts today, so the first previous-day click shows yesterday.
            NowDay = DateTime.Now;
        }

        /// <summary>
        /// Reloads only when the insert reports success and a view has been chosen.
        /// </summary>
        void SqliteModel_InsertDataCompleted(object sender, TyEventArgs<bool> e)
        {
            if (e.Result && CurrentPageModel != null)
            {
                CurrentPageModel.LoadCurrent();
            }
        }
        /// <summary>
        /// Opens on today's scores; NState keeps its default Totay.
        /// </summary>
        private void TypeHistoryForm_Shown(object sender, EventArgs e)
        {
            SetTodayPageModel(DateTime.Now);
            CurrentPageModel = TodayPageModel;
            if (CurrentPageModel != null)
            {
                CurrentPageModel.LoadCurrent();
            }
        }

        /// <summary>
        /// Binds DataTable to the grid and refreshes the total and the column layout; it does
        /// nothing when DataTable is null.
        /// </summary>
        private void FixInfo()
        {
            if (this.DataTable != null)
            {
                this.UIThread(() =>
                {
                    dataGridScore.DataSource = DataTable;
                    GetTotal = MainInitModel.Instance.SqliteModel.GetTotalCount();
                    Maxjj = MainInitModel.Instance.SqliteModel.GetJJMax();
                    var idColumn = dataGridScore.Columns["文章标识"];
                    if (idColumn != null) { idColumn.Visible = false; }
                    // Unlike the other hidden columns these have no null check, so every query
                    // result bound here must contain "year" and "month" columns.
                    dataGridScore.Columns["year"].Visible = false;
                    dataGridScore.Columns["month"].Visible = false;
                    var machineKeyColumn = dataGridScore.Columns["machineKey"];
                    if (machineKeyColumn != null) { machineKeyColumn.Visible = false; }
                    var titleColumn = dataGridScore.Columns["标题"];
                    if (titleColumn != null)
                    {
                        // Fill lets the title column take the grid's remaining width instead of
                        // sizing to its cells.
                        titleColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        titleColumn.Width = 100;
                    }
                    // AllowUserToAddRows is false, so Rows.Count is just the fetched rows: 37 rows
                    // with a total of 512 show "37/512".
                    lblCount.Text = dataGridScore.Rows.Count + "/" + GetTotal;
                });
            }
        }
        /// <summary>
        /// Fetches the first page (offset 0) of today's scores into DataTable without binding it;
        /// on failure the error is logged and DataTable keeps its old value.
        /// </summary>
        private void inner()
        {
            try
            {
                DataTable = MainInitModel.Instance.SqliteModel.GetTotalTypeScroe(DateTime.Now, 100, 0);
            }
            catch (Exception ex)
            {
                LogModel.Instance.WriteLog(DalneTo.Model.LogType.Error, ex);
            }
        }
        private void btnSeeMo_Click(object sender, EventArgs e)
        {
            // Resets the month cursor, so this always shows the current month.
            NowMonth = DateTime.Now;
            See(NowMonth);
        }

        /// <summary>
        /// Sets NState at once, then builds the month model on a BackgroundWorker, passing the
        /// month as its argument.
        /// </summary>
        private void See(DateTime month)
        {
            NState = NowState.Month;
            var doWorkThread = new BackgroundWorker();
            doWorkThread.DoWork += background_DoWork;
            doWorkThread.RunWorkerAsync(month);            
        }

        private void PreMonth()
        {
            // AddMonths handles year rollover: one month before January gives December of the
            // previous year.
            NowMonth = NowMonth.AddMonths(-1);
            See(NowMonth);
        }

        private void NextMonth()
        {
            NowMonth = NowMonth.AddMonths(1);
            See(NowMonth);
        }

        private void btnNextMonth_Click(object sender, EventArgs e)
        {
            NextMonth();
        }

        private void btnPreMonth_Click(object sender, EventArgs e)
        {
            PreMonth();
        }

        /// <summary>
        /// Runs on the worker thread; the model build and load go through UIThread with the month
        /// taken from e.Argument.
        /// </summary>
        private void background_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataTable != null)
            {
                this.UIThread(() =>
                {
                    SetMonthPageModel((DateTime)e.Argument);
                    CurrentPageModel = MonthPageModel;
                    if (CurrentPageModel != null)
                    {
                        CurrentPageModel.LoadCurrent();
                    }
                });
            }
        }

        /// <summary>
        /// Loads the full text for the entered row using its hidden "文章标识" cell; a missing column
        /// or null value throws, and the catch clears the text box and logs.
        /// </summary>
        private void dataGridScore_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                tbxText.Text = MainInitModel.Instance.SqliteModel.GetTotalTypeText(dataGridScore.Rows[e.RowIndex].Cells["文章标识"].Value.ToString());
            }
            catch (Exception ex)
            {
                tbxText.Text = "";
                LogModel.Instance.WriteLog(DalneTo.Model.LogType.Error, ex);
            }
        }

        private void TypeHistoryForm_MouseDown(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Day cursor stepped by the previous/next day buttons and reset by btnBackToday_Click.
        /// </summary>
        private DateTime NowDay { get; set; }
        private void btnBackToday_Click(object sender, EventArgs e)
        {
            NowDay = DateTime.Now;
            SeeDay(DateTime.Now);
        }

        /// <summary>
        /// Builds and loads the day view on the calling thread, unlike the month view, which starts
        /// on a BackgroundWorker.
        /// </summary>
        private void SeeDay(DateTime time)
        {
            NState = NowState.Totay;
            SetTodayPageModel(time);
            CurrentPageModel = TodayPageModel;
            if (CurrentPageModel != null)
            {
                CurrentPageModel.LoadCurrent();
            }
        }
        private void btnPreDay_Click(object sender, EventArgs e)
        {
            // AddDays crosses month and year boundaries, so stepping back from the first of a
            // month lands on the last day of the previous one.
            NowDay = NowDay.AddDays(-1);
            SeeDay(NowDay);
        }

        private void btnNextDay_Click(object sender, EventArgs e)
        {
            NowDay = NowDay.AddDays(1);
            SeeDay(NowDay);
        }

        private void dataGridScore_DataSourceChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Page clicks on the pager are forwarded to whichever model is current.
        /// </summary>
        private void mmTurnPage1_ChangePageIndex(object sender, TyEventArgs<int> e)
        {
            if (CurrentPageModel != null)
            {
                CurrentPageModel.LoadIndex(e.Result);
            }
        }

        private void SeeYear(DateTime time)
        {
            NState = NowState.Year;
            SetYearPageModel(time);
            CurrentPageModel = YearPageModel;
            if (CurrentPageModel != null)
            {
                CurrentPageModel.LoadCurrent();
            }
        }
        /// <summary>
        /// Year cursor stepped by the previous/next year buttons and reset by btnSeeYear_Click.
        /// </summary>
        private DateTime NowYear = DateTime.Now;
        private void btnSeeYear_Click(object sender, EventArgs e)
        {
            NowYear = DateTime.Now;
            // The cursor is updated before the delegate is queued, so SeeYear reads the new year.
            this.UIBeginThread(() =>
            {
                SeeYear(NowYear);
            });
        }

        private void btnPreYear_Click(object sender, EventArgs e)
        {
            NowYear = NowYear.AddYears(-1);
            this.UIBeginThread(() =>
            {
                SeeYear(NowYear);
            });
        }

        private void btnNextYear_Click(object sender, EventArgs e)
        {
            NowYear = NowYear.AddYears(1);
            this.UIBeginThread(() =>
            {
                SeeYear(NowYear);
            });
        }

        /// <summary>
        /// Hands the selected record back for retyping: id from "段号", title from "标题", and the
        /// article from tbxText, which RowEnter filled for that row. An empty id does nothing and
        /// leaves the form open.
        /// </summary>
        private void btnReTypeThis_Click(object sender, EventArgs e)
        {
            var row = dataGridScore.CurrentRow;
            if (row == null)
            {
                return;
            }
            string id = row.Cells["段号"].Value.ToString();
            string title = row.Cells["标题"].Value.ToString();
            string art = tbxText.Text;
            if (id.Length > 0)
            {
                TypeData.Instance.SetTypeInfo(new TypeInfoArgs { Id = id, Aritle = art, Title = title, Priority = -2 });
                this.Close();
            }
        }

        private void TypeHistoryForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the size only when not maximized, so the stored value is a normal window size.
            if (this.WindowState != FormWindowState.Maximized)
            {
                GlobalModel.Instance.Config.HistorySize = this.Size;
            }
            // Detaches from the shared model, matching the subscription made in the constructor.
            MainInitModel.Instance.SqliteModel.InsertDataCompleted -= SqliteModel_InsertDataCompleted;
        }

        private void dataGridScore_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        private void dataGridScore_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // RowIndex >= 0 skips the header row; making the clicked row current is what lets the
            // delete item act on it.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
            {
                dataGridScore.CurrentCell = dataGridScore.Rows[e.RowIndex].Cells[e.ColumnIndex];
                contextMenuStrip1.Show(Cursor.Position.X, Cursor.Position.Y);
            }
        }

        private void 删除数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The id comes from the first column; with no current row the access throws and
                // the catch below reports it.
                string id = dataGridScore.CurrentRow.Cells[0].Value.ToString();
                // Because of &&, Delete runs only after the user answers Yes, and the refresh and
                // message follow only if it returns true.
                if (MessageBox.Show("确认删除序列为" + id + "的成绩吗？", FormInfo.FormTitleAndVersion, MessageBoxButtons.YesNo) == DialogResult.Yes
                    && MainInitModel.Instance.SqliteModel.Delete(id))
                {
                    RefreshData();
                    MessageBox.Show("删除成功！");
                }
            }
            catch (Exception ex)
            {
                LogModel.Instance.WriteLog(DalneTo.Model.LogType.Error, ex);
                MessageBox.Show(ex.Message, FormInfo.FormTitleAndVersion);
            }
        }

        /// <summary>
        /// Rebuilds the view for the current scope by calling its button handler; those handlers
        /// reset the cursors to now, so deleting from an earlier month returns to the current
        /// month.
        /// </summary>
        private void RefreshData()
        {
            switch (NState)
            {
                case NowState.Totay:
                    btnBackToday_Click(null, null);
                    break;
                case NowState.Month:
                    btnSeeMo_Click(null, null);
                    break;
                case NowState.Year:
                    btnSeeYear_Click(null, null);
                    break;
                case NowState.All:
                    btnSeeAll_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// Same sequence as SeeDay and SeeYear: set the scope, rebuild the model, make it current,
        /// load the current page.
        /// </summary>
        private void btnSeeAll_Click(object sender, EventArgs e)
        {
            NState = NowState.All;
            SetAllPageModel();
            CurrentPageModel = AllPageModel;
            if (CurrentPageModel != null)
            {
                CurrentPageModel.LoadCurrent();
            }
        }

        private void TypeHistoryForm_KeyDown(object sender, KeyEventArgs e)
        {
            // The designer sets KeyPreview, so Escape closes the form even while a child control
            // has focus.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void btnCollect_Click(object sender, EventArgs e)
        {
        }

        private void TypeHistoryForm_Load(object sender, EventArgs e)
        {
            this.SetIco();
        }

    }
}
