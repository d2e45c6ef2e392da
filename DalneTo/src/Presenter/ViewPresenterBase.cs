/*
 * Base for presenters bound to one view interface. It owns the View reference and calls
 * OnViewChanged with the new and the old view on every assignment, so subclasses can move their
 * event subscriptions. Dispose runs OnDispose once and then clears the view, and subclasses fill
 * in the empty hooks.
 */
using System;
using DalneTo.Common;

namespace DalneTo.Presenter
{
    /// <summary>
    /// View 相关的Presenter基类
    /// </summary>
    /// <typeparam name="IView">View接口</typeparam>
    public abstract class ViewPresenterBase<IView> : IDisposable
    {
        private IView _View;
        public ViewPresenterBase()
        {
            // Runs before the derived constructor's body, so an override cannot rely on anything
            // that body sets.
            OnStructureInit();
        }

        public ViewPresenterBase(IView view)
            :this()
        {
            View = view;
        }

        public IView View
        {
            get { return _View; }
            set
            {
                // The old view is still stored while OnViewChanged runs; OnInitViewComplete
                // follows every assignment, including null.
                OnViewChanged(value, _View);
                _View = value;
                OnInitViewComplete();
            }
        }

        /// <summary>
        /// Set only at the end of Dispose; subclasses check it to ignore late events.
        /// </summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Prebenter 初始化
        /// </summary>
        public virtual void PresenterInit()
        {
        }

        protected virtual void OnStructureInit()
        {

        }

        protected virtual void OnViewChanged(IView newview, IView oldview)
        {

        }

        protected virtual void OnInitViewComplete()
        {

        }

        protected virtual void OnDispose()
        {
        }


        #region IDisposable 成员

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            // Exceptions from OnDispose are swallowed so the view is still cleared and IsDisposed
            // still set; a second Dispose call returns early.
            try
            {
                OnDispose();
            }
            catch (Exception)
            {
            }
            // Goes through the setter, so OnViewChanged(null, old) runs and subclasses detach
            // their handlers from the old view.
            View = default(IView);
            IsDisposed = true;
        }

        #endregion
    }
}
