/*
 * Update window: it shows a TyUpdateEntity, raises Update, and takes a bool through SetDoing.
 */
using DalneTo.Model.UpgradeBusiness;

namespace DalneTo.View
{
    public enum EnumUpdateForm
    {
        Update,
        提交更新请求 = Update
    }

    public interface IUpdateFormView:IUICommand<EnumUpdateForm>,IShowMessage
    {
        void SetEntity(TyUpdateEntity entity);

        void SetDoing(bool state);
    }
}
