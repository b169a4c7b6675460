/*
 * Groups the per-kind subscription APIs for ticks, bars, histograms, DOM, prices and greeks behind
 * one object. It also lists the active subscriptions or finds one by SubscriptionID.
 * SuspendUpdates and ResumeUpdates take no arguments, so they name no single subscription or kind;
 * they are a matched pair.
 */
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Api.Subscriptions.Ticks;
using System.Collections.Generic;

namespace BRIRETO.Api.Subscriptions
{
    public interface ISubscriptionsApi
    {
        ITicksSubscriptionApi Ticks { get; }
        IBarSubscriptionApi Bars { get; }
        IHistogramSubscriptionApi Histogram { get; }
        IDomSubscriptionApi Dom { get; }
        IPriceSubscriptionApi Price { get; }
        IGreeksSubscriptionApi Greeks { get; }

        /// <summary>
        /// Gets a list of active subscriptions.
        /// </summary>
        IReadOnlyList<ISubscription> Get();

        /// <summary>
        /// Gets an active subscription by its id.
        /// </summary>
        ISubscription Get(SubscriptionID id);

        void SuspendUpdates();

        void ResumeUpdates();
    }
}
