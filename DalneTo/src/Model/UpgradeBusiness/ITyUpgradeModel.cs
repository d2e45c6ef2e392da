/*
 * Update-check contract. GetCurrent requests the latest entry, GetCurrentCompleted delivers a
 * TyUpdateInfo, and CurrentEntity, ExistUpdate, VersionCode and ProductNum are read-only.
 */
using System;
using DalneTo.Base;

namespace DalneTo.Model.UpgradeBusiness
{
    public interface ITyUpgradeModel
    {
        int VersionCode { get; }

        int ProductNum { get; }

        bool ExistUpdate { get; }

        TyUpdateEntity CurrentEntity { get; }

        void GetCurrent();

        event EventHandler<TyEventArgs<TyUpdateInfo>> GetCurrentCompleted;
    }
}
