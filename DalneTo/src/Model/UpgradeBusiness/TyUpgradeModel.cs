/*
 * Update reply entity, its wrapped result, and a model that asks the service for the current
 * update asynchronously and compares it with this build. GetCurrent runs the global service
 * client's GetCurrentUpdate in ExcuteAsynModel. In the completion handler it accepts the reply
 * only when UpdateType equals this product number, then sets ExistUpdate from the version
 * comparison and raises GetCurrentCompleted with ShouldUpdate. Errors, null replies and other
 * products raise no event.
 */
using System;
using DalneTo.Base;
using DalneTo.Data;

namespace DalneTo.Model.UpgradeBusiness
{
    public class TyUpdateEntity
    {
        /// <summary>
        /// 更新类型
        /// </summary>
        public int UpdateType { get; set; }
        public int VersionCode { get; set; }
        public String VersionStr { get; set; }
        public String DownloadUrl { get; set; }
        public String UpdateTime { get; set; }
        public String UpdateContent { get; set; }
        public int UpdateWay { get; set; }
    }
    public class TyUpdateInfo
    {
        public TyUpdateEntity Entity { get; set; }
        public Boolean ShouldUpdate { get; set; }
    }

    public class TyUpgradeModel : TyUpgradeModelBase
    {

    }
    public abstract class TyUpgradeModelBase : ITyUpgradeModel
    {
        private TyUpdateEntity _currentEntity = null;
        public int VersionCode { get; private set; }
        public int ProductNum { get; private set; }
        public bool ExistUpdate { get; private set; }

        public event EventHandler<TyEventArgs<TyUpdateInfo>> GetCurrentCompleted;

        protected virtual void OnGetCurrentCompleted(TyEventArgs<TyUpdateInfo> e)
        {
            // Copying the handler first means an unsubscribe between the check and the call cannot
            // leave it null.
            var handle = GetCurrentCompleted;
            if (handle != null) handle(this, e);
        }
        public virtual void GetCurrent()
        {
            var oModel = new ExcuteAsynModel<TyUpdateEntity>(() =>
            {
                return GlobalModel.Instance.JaldaTo.GetCurrentUpdate();
            });
            oModel.ExcuteAsynCompleted += (sender, args) =>
            {
                // The reply is stored even when it is rejected below, but the getter hides it
                // unless ExistUpdate is true. On error, ExistUpdate keeps its value from an
                // earlier call.
                CurrentEntity = args.Result;
                if (args.Exception != null || args.Result == null)
                {
                    return;
                }
                // A reply for another product clears ExistUpdate and raises no event.
                if (args.Result.UpdateType != ProductNum)
                {
                    ExistUpdate = false;
                    return;
                }
                // Only a strictly higher version code counts as an update. An equal or older one
                // still raises the event, with ShouldUpdate false.
                if (args.Result.VersionCode > VersionCode)
                {
                    ExistUpdate = true;
                    OnGetCurrentCompleted(new TyEventArgs<TyUpdateInfo>(new TyUpdateInfo()
                    {
                        Entity = args.Result,
                        ShouldUpdate = true
                    }, null));
                }
                else
                {
                    ExistUpdate = false;
                    OnGetCurrentCompleted(new TyEventArgs<TyUpdateInfo>(new TyUpdateInfo()
                    {
                        Entity = args.Result,
                        ShouldUpdate = false
                    }, null));
                }
            };
            oModel.Asyn();
        }

        public TyUpdateEntity CurrentEntity
        {
            get
            {
                // Returns null whenever no newer version was found, even if a reply was stored.
                if (!ExistUpdate)
                {
                    return null;
                }
                return _currentEntity;
            }
            private set { _currentEntity = value; }
        }

        protected TyUpgradeModelBase()
        {
            // The version and product number are read once, at construction.
            this.VersionCode = FormInfo.VersionCode;
            this.ProductNum = FormInfo.ProductNum;
        }
    }
}
