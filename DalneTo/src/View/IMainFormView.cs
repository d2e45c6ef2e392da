/*
 * Contracts presenters use to drive the main, login and match-info windows. Each view raises
 * UICommand with an enum naming the user action. The presenter then answers through setters such
 * as SetState, SetCurrentSpeed, SetMatchEntity or ShowMatchInfo. The main view also exposes window
 * handles, its typing control and selection details, and it shows the score, login and group forms
 * on request.
 */
using System;
using DalneTo.Base;
using DalneTo.Entity.RespondEntity;
using DalneTo.Model;
using System.Windows.Forms;
using DalneTo.Interface;
using DalneTo.Model.MatchService;

namespace DalneTo.View
{
    public enum MainFormEnum
    {
        ReType, Reload, ShortKey, OutOrder, CommonWord
    }

    public enum WindowState
    {
        Normal, SendText
    }

    public interface IMainFormView : IShowMessage
    {
        /// <summary>
        /// 发送文字窗体的视图一些操作
        /// </summary>
        ISendTextView SendTextView { get; set; }

        void SetWindowState(WindowState state);

        event EventHandler<UIEventArgs<MainFormEnum>> UICommand;

        void ShowFirstForm();

        void ModifyDisplayName(string login);

        /// <summary>
        /// Both calls return raw window handles. A handle is only valid while its form exists, so a
        /// caller must not keep it past CloseForm.
        /// </summary>
        IntPtr GetTypeHandle();

        IntPtr GetFormHandle();

        /// <summary>
        /// Returns the ISeeVisual surface that presenters use to colour and scroll the text being
        /// typed.
        /// </summary>
        ISeeVisual GetTypeControl();

        void SetSourceModel(TypeSourceModel sourceModel);

        void ActiveTypeArea();

        void SetTopValue();

        void SetTopPerValue();

        void SetCurrentTypeTime(string time);

        decimal GetTypeFlag();

        void ShowGroupList();

        void ClickSubBtn();
        void ClickReplaceBtn();

        void ClickPauseBtn();
        void ClickLimitBtn();

        double GetCurrentTypeLength();

        string GetModuleName();

        void CloseForm();

		/// <summary>
		/// Unlike IShowMessage.ShowMessage, this one takes a caption and buttons and returns the
		/// button the user chose.
		/// </summary>
		DialogResult ShowMessage(string str, string caption, MessageBoxButtons buttons);

		void ShowScoreForm();

		void ShowMatchInfo(MatchActionArgs matchActionArgs);

		void ShowLogin();

        void SetPerSpeedLine(double result);

        void SetCurrentSpeed(double speed, double jj, double mc);

        string GetSelText();

        void ShowCurrentCode();
    }

    /// <summary>
    /// 登录窗体的一些必须的视图操作
    /// </summary>
    public interface ILoginFormView:IShowMessage
    {
        event EventHandler<UIEventArgs<LoginFormEnum>> UICommand;

        void SetState(CommonState state);

        void Success();

        /// <summary>
        /// Takes the login history entries from the local service entity type.
        /// </summary>
        void SetLoginHistory(System.Collections.Generic.List<DalneTo.LocalService.Entity.LoginHistoryEntity> history);

        void RefreshSavePwdNoMatch();
    }

    public enum LoginFormEnum
    {
        Login
    }

    public interface IMatchInfoView:IShowMessage
    {
        event EventHandler<UIEventArgs<MatchInfoEnum>> UICommand;

        void SetMatchEntity(MatchRespondEntity matchRespond);

        void SetCurrentTime(int sec);

        void CloseForm();
    }


}
