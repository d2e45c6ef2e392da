/*
 * Service client preset with the fixed-key encryptor; all behaviour comes from JaldaToModelBase.
 */
using DalneTo.Entity.RequestEntity;
using DalneTo.Model.ServiceTime;
using DalneTo.Model.UpgradeBusiness;

namespace DalneTo.Model.JaldaTo
{
    public class JaldaToModel : JaldaToModelBase
    {
        public JaldaToModel(IJaldaToConfig servicesConfig)
            : base(servicesConfig, new TyEncryDecode("YOUR_SERVICE_KEY"))
        {
        }
    }
}
