/*
 * Groups four separate subscription contexts for one contract, for price, DOM, histogram and
 * implied volatility, each created with the object and never replaced.
 */
namespace BRIRETO.Api.Impl.Subscriptions
{
    internal class ContractSubscriptionContext
    {
        public SubscriptionContext Price { get; } = new SubscriptionContext();
        public SubscriptionContext Dom { get; } = new SubscriptionContext();
        public SubscriptionContext Histogram { get; } = new SubscriptionContext();
        public SubscriptionContext ImpliedVolatility { get; } = new SubscriptionContext();
    }
}
