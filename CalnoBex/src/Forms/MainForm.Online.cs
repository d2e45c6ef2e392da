using DalneTo.Base;
using DalneTo.Model;
using DalneTo.Model.MatchService;
using DalneTo.Model.UpgradeBusiness;

namespace CalnoBex.Forms
{
    /// <summary>
    /// 主窗体：登录、用户信息、比赛提示、检查更新
    /// </summary>
    public partial class MainForm
    {
        partial void OpenLogin()
        {
            new LoginForm().ShowDialog(this);
        }

        partial void OpenMatchInfo(MatchActionArgs matchActionArgs)
        {
            new MatchInfoForm(matchActionArgs).Show(this);
        }

        partial void AddOnlineMenu()
        {
            AddMenu("用户信息", (s, a) =>
            {
                var login = GlobalModel.Instance.CurrentLoginModel;
                if (login != null && login.State == CommonState.Success)
                    new UserInfoForm().ShowDialog(this);
                else
                    OpenLogin();
            });
            AddMenu("检查更新", (s, a) =>
            {
                ITyUpgradeModel upgrade = GlobalModel.Instance.TyUpgradeModel;
                upgrade.GetCurrentCompleted -= TyUpgradeModel_GetCurrentCompleted;
                upgrade.GetCurrentCompleted += TyUpgradeModel_GetCurrentCompleted;
                upgrade.GetCurrent();
            });
        }

        private void TyUpgradeModel_GetCurrentCompleted(object sender, TyEventArgs<TyUpdateInfo> e)
        {
            GlobalModel.Instance.TyUpgradeModel.GetCurrentCompleted -= TyUpgradeModel_GetCurrentCompleted;
            if (e.Exception == null && e.Result.ShouldUpdate)
                this.UIBeginThread(() => new UpdateForm().Show(this));
            else
                ShowMessage("当前已是最新版本");
        }
    }
}
