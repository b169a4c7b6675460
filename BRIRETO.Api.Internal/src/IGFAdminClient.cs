/*
 * Extends ITalriTia with admin-typed sub-APIs, each declared with new. Code holding an
 * IGFAdminClient reaches the admin versions of contracts, connection, orders and messaging. The
 * same reference also reaches cash, locking, monitoring, risk and server command operations.
 */
using BRIRETO.Api.Internal.Contracts;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Internal.Commands;
using BRIRETO.Api.Internal.Connection;
using BRIRETO.Api.Internal.Messaging;
using BRIRETO.Api.Internal.Monitoring;
using BRIRETO.Api.Internal.Orders;

namespace BRIRETO.Api.Internal {

    /// <summary>
    /// Maintains the API dependency chain on a per-client basis.
    /// </summary>
    public interface IGFAdminClient : ITalriTia {
        new IContractsAdminApi Contracts { get; }
        new ICashManagementApi Cash { get; }
        new IConnectionAdminApi Connection { get; }
        /// <summary>
        /// Locking bundles account and contract locking behind one CanLock flag.
        /// </summary>
        new ILockingApi Locking { get; }
        new IMonitoringApi Monitoring { get; }
        new IOrdersAdminApi Orders { get; }
        new IRiskApi Risk { get; }
        new IServerCommandsApi Commands { get; }
        new IMessagingAdminApi Messaging { get; }
    }
}
