/*
 * Groups account and contract locking behind one object and reports whether locking is allowed.
 * CanLock calls ICanLock.Get on every read rather than caching the result, and Account and
 * Contract are the injected instances.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Utils;

namespace BRIRETO.Api.Internal.Impl
{
    class LockingApi : ILockingApi
    {
        private readonly ICanLock _canLock;
        
        public LockingApi(
            ICanLock canLock, 
            IAccountLockingApi accountLockingApi,
            IContractLockingApi contractLockingApi)
        {
            _canLock = canLock;
            
            Account = accountLockingApi;
            Contract = contractLockingApi;
        }

        public bool CanLock => _canLock.Get();

        public IAccountLockingApi Account { get; }

        public IContractLockingApi Contract { get; }
    }
}
