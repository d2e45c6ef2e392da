/*
 * Supplies a base URL and one URL for each IJaldaTo call, so the endpoints are kept in one
 * place.
 */
namespace DalneTo.Model.JaldaTo
{
    public interface IJaldaToConfig
    {
        string GetUrl();

        string GetUpgradeUrl();

        string GetCurrentTimeUrl();

        string GetLoginUrl();

        string GetUserInfoUrl();

        string GetNextMatchUrl();

        string GetUploadAchievement();

        string GetModifyUserInfoUrl();
    }
}
