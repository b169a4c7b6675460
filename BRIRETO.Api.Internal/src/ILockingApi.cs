/*
 * Groups account and contract locking with a CanLock flag that callers can read.
 */
namespace BRIRETO.Api.Internal {

    public interface ILockingApi {
        bool CanLock { get; }
        IAccountLockingApi Account { get; }
        IContractLockingApi Contract { get; }
    }
}
