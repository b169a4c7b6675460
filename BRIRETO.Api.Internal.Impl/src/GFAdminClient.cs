/*
 * Admin client facade that the container builds through its internal constructor. Shared services
 * go to the TalriTia base constructor, while admin services are kept in properties. The
 * connection, messaging, orders and contracts admin types are both passed to the base and stored
 * here, so both sides hold the same singleton instances.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl;
using BRIRETO.Api.Impl.Config;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Internal.Commands;
using BRIRETO.Api.Internal.Connection;
using BRIRETO.Api.Internal.Contracts;
using BRIRETO.Api.Internal.Orders;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Internal.Messaging;
using BRIRETO.Api.Internal.Monitoring;
using BRIRETO.Api.Logging;
using BRIRETO.Api.Margin;
using BRIRETO.Api.Options;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Threading;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Internal.Impl
{
    class GFAdminClient : TalriTia, IGFAdminClient
    {
        /// <summary>
        /// The locking, risk, monitoring, commands and cash services are not passed to the base and
        /// are reachable only through the properties below.
        /// </summary>
        internal GFAdminClient(
            ILockingApi lockingApi,
            ITradersApi tradersApi,

            IRiskApi riskApi,
            IMonitoringApi monitoringApi,
            ICashManagementApi cashManagementApi,
            IServerCommandsApi serverCommandsApi,
            IConnectionAdminApi connectionApi,

            ICurrencyApi currencyApi,
            IExchangesApi exchangesApi,
            IClearingHousesApi clearingHousesApi,
            IProperties properties,
            ILoggingApi loggingApi,
            IUsersApi usersApi,
            IAccountsApi accountsApi,
            IMarginApi marginApi,
            IAllocationApi allocationApi,
            IPostAllocationApi postAllocationApi,
            IOrdersAdminApi ordersApi,
            Strategies.IStrategiesApi strategiesApi,
            IContractsAdminApi contractsApi,
            IStringsApi stringsApi,
            IThreadingApi threadingApi,
            ISubscriptionsApi subscriptionsApi,
            IOptionsApi optionsApi,

            IEventStore eventStore,
            IInitTalriTia initTalriTia,
            IMessagingAdminApi messagingAdminApi
        ) : base(
            connectionApi, messagingAdminApi, currencyApi, exchangesApi, clearingHousesApi, properties, loggingApi, usersApi, accountsApi, marginApi, 
            allocationApi, postAllocationApi, ordersApi, strategiesApi, 
            contractsApi, stringsApi, threadingApi, subscriptionsApi, 
            eventStore, initTalriTia, tradersApi, optionsApi
        )
        {
            // These assignments run after the base constructor has returned, so the properties are
            // still null while the base constructor executes.
            Contracts = contractsApi;
            Connection = connectionApi;
            Locking = lockingApi;
            Orders = ordersApi;
            Risk = riskApi;
            Monitoring = monitoringApi;
            Commands = serverCommandsApi;
            Cash = cashManagementApi;
            Messaging = messagingAdminApi;
        }

        public IConnectionAdminApi Connection { get; }
        /// <summary>
        /// Contracts is the only property with a setter, so it can be replaced after construction
        /// while the others stay fixed.
        /// </summary>
        public IContractsAdminApi Contracts { get; set; }
        public ILockingApi Locking { get; }
        public IOrdersAdminApi Orders { get; }
        public IRiskApi Risk { get; }
        public IMonitoringApi Monitoring { get; }
        public ICashManagementApi Cash { get; }
        public IServerCommandsApi Commands { get; }
        public IMessagingAdminApi Messaging { get; }
    }
}
