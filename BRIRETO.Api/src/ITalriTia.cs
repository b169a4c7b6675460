/*
 * Root object of the API. Each property hands out the interface for one area, such as connection,
 * contracts, orders, users, accounts, allocation and post-allocation. Other areas cover
 * strategies, messaging, subscriptions, margin, traders, currencies, logging, exchanges, clearing
 * houses, threading, strings and options. A Properties map holds string settings.
 */
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Logging;
using BRIRETO.Api.Margin;
using BRIRETO.Api.Messaging;
using BRIRETO.Api.Options;
using BRIRETO.Api.Orders;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Threading;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api
{
    public interface ITalriTia
    {
        IConnectionApi Connection { get; }
        IContractsApi Contracts { get; }
        IOrdersApi Orders { get; }
        IUsersApi Users { get; }
        /// <summary>
        /// Accounts, Allocation and Margin hand out objects that refer to each other; for example,
        /// IBalance points back to both an IAccount and an IAllocationBlock.
        /// </summary>
        IAccountsApi Accounts { get; }
        IAllocationApi Allocation { get; }
        IPostAllocationApi PostAllocation { get; }
        IStrategiesApi Strategies { get; }
        IMessagingApi Messaging { get; }
        ISubscriptionsApi Subscriptions { get; }
        IMarginApi Margin { get; }
        ITradersApi Traders { get; }
        ICurrencyApi Currencies { get; }
        ILoggingApi Logging { get; }
        IExchangesApi Exchanges { get; }
        IClearingHousesApi ClearingHouses { get; }
        IThreadingApi Threading { get; }
        IStringsApi Strings { get; }
        IOptionsApi Options { get; }
        /// <summary>
        /// Callers can read Properties but not change it through this interface; keys and values
        /// are plain strings.
        /// </summary>
        IReadOnlyDictionary<string, string> Properties { get; }
    }
}
