/*
 * Runs the update dialog. It shows the current update entity held by the shared upgrade model and
 * refreshes it when that model reports a result that calls for an update. On the Update command it
 * either opens the download address or downloads the installer and runs it. Because the upgrade
 * model is global, the handler is attached in PresenterInit and removed in OnDispose.
 */
using System;
using System.Windows.Forms;
using DalneTo.Common;
using DalneTo.Model;
using DalneTo.Model.UpgradeBusiness;
using DalneTo.View;

namespace DalneTo.Presenter
{
    public class UpdateFormPresenter : ViewPresenterBase<IUpdateFormView>
    {
        private UpdateFormViewEntity Entity { get; set; }

        public UpdateFormPresenter(IUpdateFormView view)
            : base(view)
        {

        }

        public override void PresenterInit()
        {
            View.SetDoing(true);
            // Removing the handler before adding it keeps it from being attached twice if
            // PresenterInit is called again.
            GlobalModel.Instance.TyUpgradeModel.GetCurrentCompleted -= TyUpgradeModel_GetCurrentCompleted;
            GlobalModel.Instance.TyUpgradeModel.GetCurrentCompleted += TyUpgradeModel_GetCurrentCompleted;
            View.SetEntity(GlobalModel.Instance.TyUpgradeModel.CurrentEntity);
        }

        void TyUpgradeModel_GetCurrentCompleted(object sender, DalneTo.Base.TyEventArgs<TyUpdateInfo> e)
        {
            // Exception is checked first, so Result is read only when there was no error, and the
            // view changes only when ShouldUpdate is true.
            if (e.Exception == null && e.Result.ShouldUpdate)
            {
                View.SetEntity(e.Result.Entity);
            }
        }

        protected override void OnViewChanged(IUpdateFormView newview, IUpdateFormView oldview)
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

        void newview_UICommand(object sender, UIEventArgs<EnumUpdateForm> e)
        {
            try
            {
                EnumUpdateForm type = e.CommandType;
                // Uses the global current entity at the moment of the command, whatever the view
                // happens to show.
                TyUpdateEntity entity = GlobalModel.Instance.TyUpgradeModel.CurrentEntity;
                if (type == EnumUpdateForm.Update && entity != null)
                {
                    Update(entity);
                }
            }
            catch (Exception ex)
            {
                View.ShowMessage("启动更新失败：" + ex.Message);
                LogModel.Instance.WriteLog(LogType.Error, ex);
            }
        }

        /// <summary>
        /// UpdateWay为0时打开下载页，否则下载安装包后运行
        /// </summary>
        private void Update(TyUpdateEntity entity)
        {
            // UpdateWay 0 passes the URL to Process.Start, which opens it with the shell's default
            // handler. Otherwise the file name is the last segment of the URL path, so a path
            // ending in /files/setup.exe saves setup.exe into the temp folder.
            if (entity.UpdateWay == 0)
            {
                System.Diagnostics.Process.Start(entity.DownloadUrl);
                return;
            }
            View.SetDoing(true);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(new Uri(entity.DownloadUrl).LocalPath));
            using (var client = new System.Net.WebClient())
            {
                // DownloadFile blocks the calling thread until it finishes, and an exception here
                // skips SetDoing(false) and goes to the catch in newview_UICommand.
                client.DownloadFile(entity.DownloadUrl, file);
            }
            View.SetDoing(false);
            System.Diagnostics.Process.Start(file);
        }

        protected override void OnDispose()
        {
            // Detaching here matters because the global model outlives this presenter.
            GlobalModel.Instance.TyUpgradeModel.GetCurrentCompleted -= TyUpgradeModel_GetCurrentCompleted;
        }

    }

    /// <summary>
    /// 界面数据实例
    /// </summary>
    public class UpdateFormViewEntity
    {
        /// <summary>
        /// 是否可更新
        /// </summary>
        public bool HasUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// 当前版本
        /// </summary>
        public string NowVersion
        {
            get;
            set;
        }

        /// <summary>
        /// 新版本
        /// </summary>
        public string NewVersion
        {
            get;
            set;
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        public UpdateMsg Msg
        {
            get;
            set;
        }

        /// <summary>
        /// 更新发布时间
        /// </summary>
        public DateTime UpdateTime
        {
            get;
            set;
        }

        /// <summary>
        /// 下载地址
        /// </summary>
        public string DownloadStr
        {
            get;
            set;
        }
    }
}
