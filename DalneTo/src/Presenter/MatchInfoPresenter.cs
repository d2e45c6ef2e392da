/*
 * Shows one match's details: the view gets the entity from the MatchActionArgs passed to the
 * constructor and follows that object's countdown. Each time change goes to the view, and the form
 * closes when the countdown completes. The MatchActionArgs setter moves the countdown
 * subscriptions, and OnDispose assigns null so they are released. View commands are subscribed,
 * but the handler does not act on any of them.
 */
using System;
using DalneTo.Base;
using DalneTo.Model;
using DalneTo.Model.MatchService;
using DalneTo.View;

namespace DalneTo.Presenter
{
    /// <summary>
    /// 赛程详情界面展示的prebenter
    /// </summary>
    public class MatchInfoPresenter : ViewPresenterBase<IMatchInfoView>
    {
        private MatchActionArgs _matchActionArgs;
        /// <summary>
        /// Detaches from the previous countdown before replacing it, then pushes Entity to the view
        /// and attaches to the new countdown; a null value only detaches.
        /// </summary>
        protected MatchActionArgs MatchActionArgs
        {
            get { return _matchActionArgs; }
            set
            {
                if (MatchActionArgs != null && MatchActionArgs.CountDown != null)
                {
                    MatchActionArgs.CountDown.ChanageCurrentTime -= CountDown_ChanageCurrentTime;
                    MatchActionArgs.CountDown.Completed -= CountDown_Completed;
                }
                _matchActionArgs = value;
                if (MatchActionArgs != null)
                {
                    View.SetMatchEntity(MatchActionArgs.Entity);
                    if (MatchActionArgs.CountDown != null)
                    {
                        MatchActionArgs.CountDown.ChanageCurrentTime += CountDown_ChanageCurrentTime;
                        MatchActionArgs.CountDown.Completed += CountDown_Completed;
                    }
                }
            }
        }

        /// <summary>
        /// 这个窗口是否能关闭
        /// </summary>
        public bool CanClosing
        {
            get { return _canClosing; }
            private set { _canClosing = value; }
        }

        private bool _canClosing = true;

        public MatchInfoPresenter(IMatchInfoView view, MatchActionArgs matchActionArgs)
            : base(view)
        {
            // Runs after the base constructor has set View, so the setter can already call
            // View.SetMatchEntity.
            MatchActionArgs = matchActionArgs;
        }

        public override void PresenterInit()
        {

        }

        protected override void OnViewChanged(IMatchInfoView newview, IMatchInfoView oldview)
        {
            if (oldview != null)
            {
                oldview.UICommand -= newview_UICommand;
            }
            if (newview != null)
            {
                newview.UICommand += newview_UICommand;
            }
        }

        void newview_UICommand(object sender, UIEventArgs<MatchInfoEnum> e)
        {
            try
            {
                MatchInfoEnum type = e.CommandType;

            }
            catch (Exception ex)
            {
                View.ShowMessage(ex.Message);
                LogModel.Instance.WriteLog(LogType.Error, ex);
            }
        }

        protected override void OnDispose()
        {
            // Assigning null removes both countdown handlers before the base class clears View.
            MatchActionArgs = null;
        }

        /// <summary>
        /// 判断界面是否能关闭
        /// </summary>
        /// <returns></returns>
        public bool CanClose()
        {
            return CanClosing;
        }

        #region 私有方法
        void CountDown_ChanageCurrentTime(object sender, TyEventArgs<int> e)
        {
            // Ignores countdown events that arrive after disposal, when View has already been set
            // to null.
            if (IsDisposed)
                return;
            View.SetCurrentTime(e.Result);
        }

        void CountDown_Completed(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;
            View.CloseForm();
        }
        #endregion
    }
}
