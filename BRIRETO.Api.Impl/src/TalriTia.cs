/*
 * A client object that exposes each area of the API as a property, all of them supplied by the
 * constructor. Construction also runs the internal initializer with the finished client and then
 * hands the client to the event store, so a client is wired as soon as it exists. Properties is
 * the one member read through a source on each access. The event store is used only during
 * construction and is not kept.
 */
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Config;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Messaging;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Threading;
using BRIRETO.Api.Users;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Logging;
using BRIRETO.Api.Margin;
using BRIRETO.Api.Options;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Utils;
using BRIRETO.Api.ClearingHouses;


namespace BRIRETO.Api.Impl
{
    /// <summary>
    /// Every API-area property is get-only and assigned once in the constructor. Properties is the
    /// exception and delegates to the properties source.
    /// </summary>
    internal class TalriTia : ITalriTia
    {
        private readonly IProperties _properties;
        private readonly IInitTalriTia _initTalriTia;

        public IAccountsApi Accounts { get; }
        public IAllocationApi Allocation { get; }
        public IClearingHousesApi ClearingHouses { get; }
		public IConnectionApi Connection { get; }
        public IContractsApi Contracts { get; }
        public ICurrencyApi Currencies { get; }
        public IExchangesApi Exchanges { get; }
        public ILoggingApi Logging { get; }
        public IMarginApi Margin { get; }
        public IMessagingApi Messaging { get; }
        public IOrdersApi Orders { get; }
        public IPostAllocationApi PostAllocation { get; }
        /// <summary>
        /// Evaluated on every access, so it returns whatever the properties source reports at that
        /// moment.
        /// </summary>
        public IReadOnlyDictionary<string, string> Properties => _properties.Get();
        public IStrategiesApi Strategies { get; }
		public IStringsApi Strings { get; }
        public ISubscriptionsApi Subscriptions { get; }
        public IThreadingApi Threading { get; }
        public ITradersApi Traders { get; }
        public IOptionsApi Options { get; }
        public IUsersApi Users { get; }

        /// <summary>
        /// Internal, so code outside this assembly cannot construct a client directly.
        /// </summary>
        internal TalriTia(
            IConnectionApi connectionApi,
            IMessagingApi messagingApi,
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
            IOrdersApi ordersApi,
            IStrategiesApi strategiesApi,
            IContractsApi contractsApi,
            IStringsApi stringsApi,
            IThreadingApi threadingApi,
            ISubscriptionsApi subscriptionsApi,
            IEventStore eventStore,
            IInitTalriTia initTalriTia,
            ITradersApi tradersApi,
            IOptionsApi optionsApi)
        {
            Connection = connectionApi;
            _properties = properties;
            _initTalriTia = initTalriTia;
            Messaging = messagingApi;
            Currencies = currencyApi;
            Exchanges = exchangesApi;
            ClearingHouses = clearingHousesApi;
            Logging = loggingApi;
            Users = usersApi;
            Accounts = accountsApi;
            Margin = marginApi;
            Allocation = allocationApi;
            PostAllocation = postAllocationApi;
            Orders = ordersApi;
            Strategies = strategiesApi;
            Contracts = contractsApi;
            Strings = stringsApi;
            Threading = threadingApi;
            Subscriptions = subscriptionsApi;
            Traders = tradersApi;
            Options = optionsApi;
            // Runs after every property is assigned, so the initializer, and the state machines it
            // passes the client to, see a fully populated instance.
            _initTalriTia.Init(this);
            // The event store receives the client only after initialization has finished.
            eventStore.SetState(this);
        }
    }
}
