/*
 * Decides whether locking is allowed. The answer is true when the user is an admin on the order
 * server. Otherwise it is true only when the AutoLiqRules property tag is defined.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Config;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Domain.Common;


namespace BRIRETO.Api.Impl.Utils
{
    internal class CanLock : ICanLock
    {
        private readonly IIsAdmin _isAdmin;
        private readonly IProperties _properties;

        public CanLock(IIsAdmin isAdmin, IProperties properties)
        {
            _isAdmin = isAdmin;
            _properties = properties;
        }

        public bool Get()
        {
            var isAdmin = _isAdmin.Get(ServerType.Order);
            if (isAdmin)
                return true;
            // The property check runs only for non-admins.
            return IsAutoLiqRules();
        }

        private bool IsAutoLiqRules()
        {
            return _properties.IsDefined(Domain.Common.PropertyTags.AutoLiqRules);
        }
    }
}
