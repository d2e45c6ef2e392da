/*
 * Client contract for the remote service. Every call wraps its typed response in CommonResult,
 * covering update checks, server time, a test call, login, reading and editing user info, fetching
 * the next match and uploading achievements. Config exposes the endpoint addresses, and
 * EncryDecdoe exposes the Encry and Decode string pair.
 */
using DalneTo.Model.UpgradeBusiness;
using DalneTo.Model.ServiceTime;
using DalneTo.Entity.RespondEntity;
using DalneTo.Entity.RequestEntity;
using DalneTo.Model.JaldaTo;

namespace DalneTo.Interface
{
    /// <summary>
    /// 业务接口
    /// </summary>
    public interface IJaldaTo
    {
        IJaldaToConfig Config { get; }

        IEncryDecode EncryDecdoe { get; }

        CommonResult<TyUpdateEntity> GetCurrentUpdate();

        CommonResult<CurrentTimeEntity> GetCurrentTime();

        CommonResult<string> TestCode();

        CommonResult<LoginRespond> Login(LoginEntity loginEntity);

        CommonResult<UserInfoRespond> GetUserInfo(UserInfoEntity userInfoEntity);

        CommonResult<ModifyUserInfoRespond> ModifyUserInfo(ModifyUserInfoEntity userInfoEntity);

        CommonResult<MatchRespond> GetNextMatch(MatchEntity matchEntity);

        CommonResult<AchievementRespond> UploadAchievement(AchievementEntity entity);
    }
}
