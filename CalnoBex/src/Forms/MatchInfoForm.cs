/*
 * Match window (IMatchInfoView) driven by MatchInfoPresenter: shows the coming match and the
 * seconds left; the presenter closes it when the countdown ends and the match text is loaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalneTo.Data;
using DalneTo.Entity.RespondEntity;
using DalneTo.Extension;
using DalneTo.Model;
using DalneTo.Model.MatchService;
using DalneTo.Presenter;
using DalneTo.View;

namespace CalnoBex.Forms
{
    /// <summary>
    /// 赛程详情
    /// </summary>
    public class MatchInfoForm : Form, IMatchInfoView
    {
        private MatchInfoPresenter _presenter;
        private readonly MatchActionArgs _matchActionArgs;
        private Label lblMatch;
        private Label lblTime;

        public MatchInfoForm(MatchActionArgs matchActionArgs)
        {
            _matchActionArgs = matchActionArgs;
            InitializeComponent();
        }

        private void MatchInfoForm_Load(object sender, EventArgs e)
        {
            this.SetIco();
            _presenter = new MatchInfoPresenter(this, _matchActionArgs);
            _presenter.PresenterInit();
        }

        private void MatchInfoForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var handler = UICommand;
            if (handler != null)
                handler(this, new UIEventArgs<MatchInfoEnum> { CommandType = MatchInfoEnum.Close });
            _presenter.Dispose();
        }

        #region IMatchInfoView

        public event EventHandler<UIEventArgs<MatchInfoEnum>> UICommand;

        public void ShowMessage(string msg)
        {
            this.UIThread(() => MessageBox.Show(this, msg, FormInfo.FormTitleAndVersion));
        }

        public void SetMatchEntity(MatchRespondEntity matchRespond)
        {
            this.UIThread(() => lblMatch.Text = matchRespond.Title
                + "\r\n开赛时间：" + matchRespond.StartTime.ToString("yyyy-MM-dd HH:mm:ss")
                + "\r\n难度：" + matchRespond.Difficulty.ToString("0.00") + "    字数：" + (matchRespond.Content ?? "").Length
                + "\r\n" + (matchRespond.Method == CompetitionMode.Once ? "本场只能跟打一次" : "本场可以重打"));
        }

        public void SetCurrentTime(int sec)
        {
            this.UIThread(() => lblTime.Text = sec + " 秒后开赛");
        }

        public void CloseForm()
        {
            this.UIBeginThread(Close);
        }

        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.lblMatch = new Label { Location = new Point(12, 12), Size = new Size(296, 72) };
            this.lblTime = new Label { Location = new Point(12, 90), Size = new Size(296, 30), Font = new Font(this.Font.FontFamily, 14f), ForeColor = Color.OrangeRed };
            this.ClientSize = new Size(320, 130);
            this.Controls.Add(this.lblMatch);
            this.Controls.Add(this.lblTime);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "MatchInfoForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "比赛即将开始";
            this.TopMost = true;
            this.Load += new EventHandler(this.MatchInfoForm_Load);
            this.FormClosed += new FormClosedEventHandler(this.MatchInfoForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
