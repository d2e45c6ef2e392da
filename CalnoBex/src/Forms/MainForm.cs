using System;
using System.Windows.Forms;
using CalnoBex.Controls;
using DalneTo.Data;
using DalneTo.Extension;
using DalneTo.Interface;
using DalneTo.Model;
using DalneTo.Model.MatchService;
using DalneTo.Presenter;
using DalneTo.View;

namespace CalnoBex.Forms
{
    /// <summary>
    /// 主窗体：上为跟打区，下为输入框，由 MainFormPresenter 驱动。
    /// 其他窗体在各自的 MainForm.*.cs 里实现下面的分部方法，并用 AddMenu 加菜单项。
    /// </summary>
    public partial class MainForm : Form, IMainFormView
    {
        private MainFormPresenter _presenter;

        private TypeSourceModel _sourceModel;

        private ScoreForm _scoreForm;

        private DalneTo.View.WindowState _windowState;

        private double _perSpeed;

        public MainForm()
        {
            InitializeComponent();
            ClassExtension.Icon = this.Icon;
            this.Text = FormInfo.FormTitleAndVersion;
            SendTextView = sendTextControl;
            InitMenu();
        }

        #region 分部方法：由其他窗体的文件实现

        partial void OpenLogin();

        partial void OpenMatchInfo(MatchActionArgs matchActionArgs);

        partial void OpenGroupList();

        partial void AddOnlineMenu();

        partial void AddChatMenu();

        partial void AddDicMenu();

        partial void AddArticleMenu();

        #endregion

        private void InitMenu()
        {
            var common = AddMenu("常用单字", null);
            foreach (var length in new[] { 100, 200, 500 })
            {
                int count = length;
                common.DropDownItems.Add("前" + count + "字", null, (s, a) => OnUICommand(MainFormEnum.CommonWord, count));
            }
            AddMenu("重打 (F3)", (s, a) => OnUICommand(MainFormEnum.ReType));
            AddMenu("载文 (F4)", (s, a) => OnUICommand(MainFormEnum.Reload));
            AddMenu("乱序 (Ctrl+L)", (s, a) => OnUICommand(MainFormEnum.OutOrder));
            rightMenu.Items.Add(new ToolStripSeparator());
            AddMenu("成绩 (F2)", (s, a) => ShowScoreForm());
            AddMenu("跟打历史", (s, a) => new TypeHistoryForm().Show(this));
            AddMenu("设置", (s, a) => new SettingForm().ShowDialog(this));
            AddOnlineMenu();
            AddChatMenu();
            AddDicMenu();
            AddArticleMenu();
        }

        /// <summary>
        /// 在右键菜单末尾加一项
        /// </summary>
        public ToolStripMenuItem AddMenu(string text, EventHandler click)
        {
            var item = new ToolStripMenuItem(text, null, click);
            rightMenu.Items.Add(item);
            return item;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            var config = GlobalModel.Instance.Config;
            if (config.SplitDistance > 0 && config.SplitDistance < splitPanel.Height - splitPanel.SplitterWidth)
            {
                splitPanel.SplitterDistance = config.SplitDistance;
            }
            splitPanel.SplitterMoved += (s, a) => config.SplitDistance = splitPanel.SplitterDistance;
            TypeData.Instance.GetTextInit += (s, a) => this.UIThread(() =>
            {
                seeText.SetTypeText(TypeData.Instance.TypeText);
                SetTopValue();
            });
            TypeData.Instance.Init += (s, a) => this.UIThread(() => tbxInput.Clear());
            tbxInput.KeyDown += (s, a) => { if (_sourceModel != null) _sourceModel.KeyDown(a.KeyCode); };
            tbxInput.TextChanged += (s, a) => { if (_sourceModel != null) _sourceModel.TextChange(tbxInput.Text); };
            _presenter = new MainFormPresenter(this);
            _presenter.PresenterInit();
            seeText.ResetVisual();
            ActiveTypeArea();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_presenter != null)
            {
                _presenter.Dispose();
                _presenter = null;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            bool fKey = !e.Alt && e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12;
            bool ctrlKey = e.Control && (e.KeyCode == Keys.N || e.KeyCode == Keys.P || e.KeyCode == Keys.L
                                         || e.KeyCode == Keys.C || e.KeyCode == Keys.F);
            bool altKey = e.Alt && e.KeyCode == Keys.E;
            if (fKey || ctrlKey || altKey)
            {
                e.SuppressKeyPress = true;
                OnUICommand(MainFormEnum.ShortKey, e.KeyCode, e);
            }
        }

        private void OnUICommand(MainFormEnum type, params object[] args)
        {
            var handler = UICommand;
            if (handler != null)
                handler(this, new UIEventArgs<MainFormEnum> { CommandType = type, CommandArgs = args.Length == 0 ? null : args });
        }

        #region IMainFormView

        public event EventHandler<UIEventArgs<MainFormEnum>> UICommand;

        public ISendTextView SendTextView { get; set; }

        public void SetWindowState(DalneTo.View.WindowState state)
        {
            _windowState = state;
            this.UIThread(() => sendTextControl.Visible = state == DalneTo.View.WindowState.SendText);
        }

        public void ShowMessage(string msg)
        {
            this.UIThread(() => MessageBox.Show(this, msg, FormInfo.FormTitleAndVersion));
        }

        public DialogResult ShowMessage(string str, string caption, MessageBoxButtons buttons)
        {
            var result = DialogResult.None;
            this.UIThread(() => result = MessageBox.Show(this, str, caption, buttons));
            return result;
        }

        public void CloseForm()
        {
            this.UIBeginThread(Close);
        }

        public void ShowFirstForm()
        {
            this.UIBeginThread(() => new FirstForm().Show(this));
        }

        public void ShowScoreForm()
        {
            this.UIThread(() =>
            {
                if (_scoreForm == null || _scoreForm.IsDisposed)
                {
                    _scoreForm = new ScoreForm();
                    _scoreForm.Show(this);
                }
                else
                {
                    _scoreForm.Activate();
                }
            });
        }

        public void ShowLogin()
        {
            this.UIBeginThread(() => OpenLogin());
        }

        public void ShowMatchInfo(MatchActionArgs matchActionArgs)
        {
            this.UIBeginThread(() => OpenMatchInfo(matchActionArgs));
        }

        public void ShowGroupList()
        {
            this.UIBeginThread(() => OpenGroupList());
        }

        public void ModifyDisplayName(string login)
        {
            this.UIThread(() => lblName.Text = string.IsNullOrEmpty(login) ? "未登录" : login);
        }

        public IntPtr GetTypeHandle()
        {
            var handle = IntPtr.Zero;
            this.UIThread(() => handle = tbxInput.Handle);
            return handle;
        }

        public IntPtr GetFormHandle()
        {
            var handle = IntPtr.Zero;
            this.UIThread(() => handle = Handle);
            return handle;
        }

        public ISeeVisual GetTypeControl()
        {
            return seeText;
        }

        public void SetSourceModel(TypeSourceModel sourceModel)
        {
            _sourceModel = sourceModel;
            typeProgress.SetSourceModel(sourceModel);
        }

        public void ActiveTypeArea()
        {
            this.UIThread(() =>
            {
                Activate();
                tbxInput.Focus();
            });
        }

        public void SetTopValue()
        {
            this.UIThread(() =>
            {
                var info = TypeData.Instance.TypeInfo;
                lblTitle.Text = string.IsNullOrEmpty(info.Id) ? info.Title : info.Title + "  第" + info.Id + "段";
                lblTop.Text = (_perSpeed > 0 ? "平均" + _perSpeed.ToString("0.00") + "  " : "") +
                              (info.ReTypes == 0 ? "" : "重打" + info.ReTypes + "次");
                splitPanel.Invalidate();
            });
        }

        public void SetTopPerValue()
        {
            SetTopValue();
        }

        public void SetCurrentTypeTime(string time)
        {
            this.UIThread(() => lblTime.Text = time);
        }

        /// <summary>
        /// 发文时为 1（载文即重打当前段），否则为 0（从群里载文）
        /// </summary>
        public decimal GetTypeFlag()
        {
            return _windowState == DalneTo.View.WindowState.SendText ? 1 : 0;
        }

        public void ClickSubBtn()
        {
            this.UIThread(splitPanel.ClickSubBtn);
        }

        public void ClickReplaceBtn()
        {
            this.UIThread(splitPanel.ClickReplaceBtn);
        }

        public void ClickPauseBtn()
        {
            this.UIThread(splitPanel.ClickPauseBtn);
        }

        public void ClickLimitBtn()
        {
            this.UIThread(splitPanel.ClickLimitBtn);
        }

        public double GetCurrentTypeLength()
        {
            int length = 0;
            this.UIThread(() => length = tbxInput.TextLength);
            return length;
        }

        public string GetModuleName()
        {
            return typeof(MainForm).Assembly.ManifestModule.Name;
        }

        public void SetPerSpeedLine(double result)
        {
            _perSpeed = result;
            this.UIThread(() =>
            {
                var config = GlobalModel.Instance.Config;
                int length = TypeData.Instance.TypeText.Length;
                bool hide = config.NotShowMaxLine && length > config.MaxLineShowLimit;
                typeProgress.MaxTime = result <= 0 || hide ? 0 : length * 60.0 / result;
            });
        }

        public void SetCurrentSpeed(double speed, double jj, double mc)
        {
            this.UIThread(() =>
            {
                goalControl.Speed = speed;
                goalControl.Jj = jj;
                goalControl.Mc = mc;
            });
        }

        public string GetSelText()
        {
            string text = "";
            this.UIThread(() => text = seeText.SelectedText);
            return text;
        }

        public void ShowCurrentCode()
        {
            this.UIThread(() => seeText.ShowCurrentCode(tbxInput.TextLength, 1));
        }

        #endregion
    }
}
