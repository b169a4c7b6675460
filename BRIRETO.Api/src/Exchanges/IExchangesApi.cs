/*
 * Lists exchanges, finds one by ExchangeID or by name, and lists data feed entitlements.
 */
using System.Collections.Generic;

namespace BRIRETO.Api.Exchanges
{
    public interface IExchangesApi
    {
        IReadOnlyList<Exchange> Get();
        Exchange Get(ExchangeID id);
        Exchange Get(string name);
        IReadOnlyList<DataFeedEntitlement> GetEntitlements();
    }
}
